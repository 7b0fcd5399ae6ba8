/*
 * Tests the embeddable enquiry form. Fields come from the form's JSON with English and Hindi
 * labels. The embed HTML is built with attribute values encoded, an optional OTP input and an
 * extra website input. Origins are checked against a JSON allow-list. A second test covers how own
 * enquiry kinds are slotted among built-in ones, notification addresses, brochure file checks and
 * email masking.
 */
using Alnotra.Core.Data.Cases;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Tests.Data;

public class EnquiryFormTests
{
    [Fact]
    public void Embed_renders_the_fields_and_fails_closed_on_origins()
    {
        // The code contains a double quote so that every place it reaches the markup can be
        // checked for encoding.
        var f = new EnquiryForm { Code = "demo\"x", FieldsJson = EnquiryFormService.DefaultFieldsJson, RequireOtp = true, AllowedOriginsJson = """["https://shop.example/", "http://localhost:5000"]""" };
        var fields = EnquiryFormService.Fields(f);
        Assert.Equal(["name", "phone", "email", "business", "city", "message"], fields.Select(x => x.Key));
        Assert.Equal("Aapka naam", fields[0].Label.Hi);

        var html = EnquiryFormService.EmbedHtml(f, "https://forms.example/");
        Assert.Contains("<form data-alnotra-form=\"demo&quot;x\" action=\"https://forms.example/forms/demo&quot;x\" method=\"post\">", html);
        Assert.Contains("querySelector('[data-alnotra-form=\"demo&quot;x\"]')", html);
        // The phone field renders as a dial-code select plus a ten-digit input, and the phone name
        // appears only once.
        Assert.Contains("<select name=\"phoneDial\"", html);
        Assert.Contains("pattern=\"[0-9]{10}\" data-alnotra-mobile required>", html);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(html, "name=\"phone\""));
        Assert.Contains("<textarea name=\"message\" rows=\"3\"></textarea>", html);
        Assert.Contains("<input name=\"email\" type=\"email\">", html);
        Assert.Contains("name=\"otp_code\"", html);
        // An extra website input is added outside the configured fields, with tabindex -1.
        Assert.Contains("name=\"website\" tabindex=\"-1\"", html);
        // Unreadable FieldsJson still renders, and without RequireOtp no OTP input appears.
        Assert.DoesNotContain("otp_code", EnquiryFormService.EmbedHtml(new EnquiryForm { Code = "c", FieldsJson = "not json" }, "https://x"));

        // Origins match ignoring case and a trailing slash.
        Assert.True(EnquiryFormService.AllowsOrigin(f, "https://SHOP.example"));
        // A request with no origin is allowed.
        Assert.True(EnquiryFormService.AllowsOrigin(f, null));
        Assert.False(EnquiryFormService.AllowsOrigin(f, "https://evil.example"));
        // An unparseable allow-list admits nothing. Only an explicit * admits any origin.
        Assert.False(EnquiryFormService.AllowsOrigin(new EnquiryForm { AllowedOriginsJson = "[" }, "https://shop.example"));
        Assert.True(EnquiryFormService.AllowsOrigin(new EnquiryForm { AllowedOriginsJson = """["*"]""" }, "https://any.example"));
        // Site addresses are the hosts of the allowed origins, without scheme, port or slash.
        Assert.Equal(["shop.example", "localhost"], CommonEnquiryService.SiteAddresses(f));
    }

    [Fact]
    public void Kinds_slot_own_kinds_after_their_anchors()
    {
        // Mask bits 1 and 4 give the built-in kinds customer and vendor.
        var f = new EnquiryForm
        {
            KindsMask = 1 | 4,
            OwnKindsJson = """[{"code":"dealer","en":"Dealer","hi":"Dealer","after":"customer"},{"code":"fran2","en":"Franchise","hi":"Franchise","after":"dealer"},""" +
                           """{"code":"old","en":"Old","hi":"Old","active":false},{"code":"Bad Code","en":"x","hi":"x"},{"code":"late","en":"Late","hi":"Late","after":"nowhere"}]""",
            NotifyJson = """{"customer":"sales@x.in"}""",
        };
        // Own kinds follow their after anchor and can chain, as fran2 follows dealer. A kind with
        // an unknown anchor goes last. The inactive kind and the code with a space and capitals
        // are left out.
        Assert.Equal(["customer", "dealer", "fran2", "vendor", "late"], CommonEnquiryService.Kinds(f));
        // OwnKinds keeps the inactive kind but drops the badly coded one, while OwnKindOf ignores
        // inactive kinds.
        Assert.Equal(4, CommonEnquiryService.OwnKinds(f).Count);
        Assert.Null(CommonEnquiryService.OwnKindOf(f, "old"));
        Assert.Equal("Dealer", CommonEnquiryService.OwnKindOf(f, "dealer")!.En);
        // Broken OwnKindsJson adds no own kinds.
        Assert.Equal(["customer"], CommonEnquiryService.Kinds(new EnquiryForm { OwnKindsJson = "{" }));
        Assert.Equal("sales@x.in", CommonEnquiryService.Notify(f)["customer"]);
        Assert.Empty(CommonEnquiryService.Notify(new EnquiryForm { NotifyJson = "null" }));

        // Files are judged by their leading bytes, not by name. The PDF header and the other
        // accepted signature pass, and HTML does not.
        Assert.True(CommonEnquiryService.IsBrochure("%PDF-1.7"u8.ToArray()));
        Assert.True(CommonEnquiryService.IsBrochure([0xFF, 0xD8, 0xFF, 0xE0]));
        Assert.False(CommonEnquiryService.IsBrochure("<html>"u8.ToArray()));
        // The local part keeps its first letter, and with no local part everything is masked.
        Assert.Equal("r•••@x.in", CommonEnquiryService.MaskEmail("ravi@x.in"));
        Assert.Equal("•••", CommonEnquiryService.MaskEmail("@x.in"));
    }
}
