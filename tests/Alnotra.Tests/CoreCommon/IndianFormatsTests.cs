/*
 * Pins down the Indian identifier helpers: normalising and masking mobiles; GSTIN shape, check
 * character, state code and embedded PAN; PAN, PIN and IFSC shapes; and making and checking slugs.
 */
using Alnotra.Core.Common.Validation;

namespace Alnotra.Tests.CoreCommon;

public class IndianFormatsTests
{
    [Fact]
    public void Mobiles_normalise_to_plus91_and_mask()
    {
        Assert.Equal("+919876543210", IndianFormats.NormaliseMobile("+91 98765-43210"));
        // A trunk 0 or a bare 91 prefix on ten digits both normalise to the same +91 form.
        Assert.Equal("+919876543210", IndianFormats.NormaliseMobile("09876543210"));
        Assert.Equal("+919876543210", IndianFormats.NormaliseMobile("919876543210"));
        Assert.Null(IndianFormats.NormaliseMobile("+1 415 555 0100"));   // not India: refused, not guessed
        Assert.Null(IndianFormats.NormaliseMobile("5876543210"));        // mobiles start 6-9
        // The mask keeps the country code, the first two digits and the last four. Input it cannot
        // read becomes three dots only.
        Assert.Equal("+91 98•••• 3210", IndianFormats.MaskMobile("+919876543210"));
        Assert.Equal("•••", IndianFormats.MaskMobile("12345"));
    }

    [Fact]
    public void Gstin_checks_shape_state_and_check_character()
    {
        // Lower case is accepted, so the shape and check-character test ignores case.
        Assert.True(IndianFormats.IsGstin("27aapfu0939f1zv"));
        Assert.False(IndianFormats.IsGstin("27AAPFU0939F1ZW"));          // wrong check character
        Assert.False(IndianFormats.IsGstin("40AAPFU0939F1ZV"));          // no such state
        Assert.Equal(27, IndianFormats.GstinStateCode("27AAPFU0939F1ZV"));
        // Characters three to twelve of the GSTIN are returned as the PAN.
        Assert.Equal("AAPFU0939F", IndianFormats.GstinPan("27AAPFU0939F1ZV"));
    }

    [Fact]
    public void Pan_pin_and_ifsc_shapes()
    {
        Assert.True(IndianFormats.IsPan(" abcde1234f "));
        Assert.False(IndianFormats.IsPan("ABCD01234F"));
        Assert.True(IndianFormats.IsPinCode("560001"));
        // A PIN may not start with 0 and may not contain a space.
        Assert.False(IndianFormats.IsPinCode("060001"));
        Assert.False(IndianFormats.IsPinCode("560 001"));
        Assert.True(IndianFormats.IsIfsc("sbin0001234"));
        Assert.False(IndianFormats.IsIfsc("SBIN1001234"));               // fifth character must be 0
    }

    [Fact]
    public void Slugs_are_made_from_names_and_refuse_reserved_words()
    {
        // Punctuation and symbols are dropped, spaces become single hyphens, and the result is
        // lower case.
        Assert.Equal("sharma-sons-co", IndianFormats.ToSlug("  Sharma & Sons, Co.! "));
        Assert.True(IndianFormats.IsSlug("sharma-sons"));
        Assert.False(IndianFormats.IsSlug("sharma--sons"));
        Assert.False(IndianFormats.IsSlug("-sharma"));
        Assert.False(IndianFormats.IsSlug("Admin"));
        Assert.False(IndianFormats.IsSlug("ab"));
        // 39 letters, a space and b make the 41-character slug aaa…-b. The first 40 characters end
        // in the hyphen, which is then trimmed, leaving 39.
        Assert.Equal(new string('a', 39), IndianFormats.ToSlug(new string('a', 39) + " b"));   // cut at 40, hyphen trimmed
    }
}
