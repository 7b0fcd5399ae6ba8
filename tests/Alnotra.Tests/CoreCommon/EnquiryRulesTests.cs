/*
 * Exercises the enquiry-form rules. Mobile checks return a normalised number or null, with a
 * message key in an out parameter. GSTIN checks return the cleaned value or null and write at most
 * one message per field into the caller's error dictionary. Text helpers clean, judge and reword
 * free input. A null result carries no reason, so the key or the errors map is the only place the
 * reason shows.
 */
using Alnotra.Core.Common.Forms;

namespace Alnotra.Tests.CoreCommon;

public class EnquiryRulesTests
{
    [Fact]
    public void Mobile_check_takes_typed_numbers_and_names_one_problem()
    {
        // The dial code may come with or without a plus, and the number may carry spaces or
        // hyphens. On success the key stays null.
        Assert.Equal("+919812345670", EnquiryRules.CheckMobile("91", "98123 45670", out string? key));
        Assert.Null(key);
        Assert.Equal("+447700900123", EnquiryRules.CheckMobile("+44", "7700-900123", out key));
        // An unrecognised dial code yields the dial key and no number, even though the same digits
        // would pass length checks.
        Assert.Null(EnquiryRules.CheckMobile("+99", "9876543210", out key));
        Assert.Equal("dial", key);
        Assert.Null(EnquiryRules.CheckMobile("+91", "98765", out key));
        Assert.Equal("mobile", key);
        Assert.Null(EnquiryRules.CheckMobile("+91", "9876543210", out key));      // a run, not a number
        Assert.Equal("mobile", key);
        // A ten-digit number starting with 5 gets its own India key, separate from the generic
        // mobile key used for the short input above.
        Assert.Null(EnquiryRules.CheckMobile("+91", "5123456789", out key));
        Assert.Equal("mobile.india", key);
    }

    [Fact]
    public void Gstin_check_reports_shape_checksum_and_state_mismatch()
    {
        var states = new Dictionary<string, string> { ["27"] = "Maharashtra", ["29"] = "Karnataka" };
        var errors = new Dictionary<string, string>();
        // Input is trimmed and upper-cased before it is returned. Empty input returns null without
        // adding any error, as the next two assertions show.
        Assert.Equal("27AAPFU0939F1ZV", EnquiryRules.CheckGstin(" 27aapfu0939f1zv ", "27", states, errors));
        Assert.Null(EnquiryRules.CheckGstin("", "27", states, errors));
        Assert.Empty(errors);
        // A wrong check character is reported under the gstin key with the checksum message. A
        // null chosen state skips the state comparison.
        Assert.Null(EnquiryRules.CheckGstin("27AAPFU0939F1ZW", null, states, errors));
        Assert.Equal(EnquiryRules.Messages["gstin.checksum"], errors["gstin"]);
        // The first two digits pick the state from the dictionary, and the message names both that
        // state and the chosen one.
        Assert.Null(EnquiryRules.CheckGstin("27AAPFU0939F1ZV", "29", states, errors));
        Assert.Equal("This GSTIN belongs to Maharashtra, but you chose Karnataka.", errors["gstin"]);
        // A state code missing from the dictionary falls back to the generic gstin message,
        // overwriting the earlier entry under the same key.
        Assert.Null(EnquiryRules.CheckGstin("99AAPFU0939F1Z1", null, states, errors));
        Assert.Equal(EnquiryRules.Messages["gstin"], errors["gstin"]);
    }

    [Fact]
    public void Free_text_is_cleaned_and_judged()
    {
        // Zero-width characters are removed, whitespace runs collapse to one space, and the ends
        // are trimmed.
        Assert.Equal("Hello world", EnquiryRules.CleanText("  Hello\u200B\t  world \r\n"));
        // In multiline mode CRLF becomes LF, each line is trimmed, and three blank lines shrink to
        // one empty line.
        Assert.Equal("a\n\nb", EnquiryRules.CleanText("\n a \r\n\n\n b  ", multiline: true));
        Assert.Null(EnquiryRules.CleanText(" \u00A0 "));
        // Markup is reported ahead of the emoji that the same text also contains.
        Assert.Equal(EnquiryRules.Messages["text.code"], EnquiryRules.TextProblem("<script>🙂", allowEmoji: false));
        Assert.Equal(EnquiryRules.Messages["text.emoji"], EnquiryRules.TextProblem("Nice 🙂", allowEmoji: false));
        Assert.Null(EnquiryRules.TextProblem("Nice 🙂", allowEmoji: true));
        Assert.Equal(EnquiryRules.Messages["text.words"], EnquiryRules.TextProblem("12345", allowEmoji: false));
        Assert.True(EnquiryRules.IsPersonName("Anjali Rao"));
        Assert.False(EnquiryRules.IsPersonName("Aa"));
        // A bare host gains an https scheme and a trailing slash. A host without a dot is refused.
        Assert.Equal("https://shop.example/", EnquiryRules.NormaliseWebsite(" shop.example "));
        Assert.Null(EnquiryRules.NormaliseWebsite("localhost"));
        Assert.Equal("Enter a number between 1 and 5000.", EnquiryRules.Say("size", ("max", "5000")));
        Assert.True(EnquiryRules.IsBlockedDomain("a@x.mailinator.com", ["mailinator.com"]));
    }
}
