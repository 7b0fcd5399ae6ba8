/*
 * Checks template preview rendering and the sample values offered for a template's tokens.
 */
using Alnotra.Admin.Services;

namespace Alnotra.Tests.AdminConsole;

public class MessagingAdminTests
{
    [Fact]
    public void A_template_preview_fills_tokens_and_reports_what_is_missing()
    {
        var tokens = new Dictionary<string, string> { ["Code"] = "482913", ["Name"] = "Asha" };
        // Spaces inside the braces are allowed, as {{ Code }} shows. Tokens with no value stay in
        // the text and are listed in order of appearance.
        var p = MessagingAdmin.Render("Email", "Hi {{Name}}", "{{ Code }} is your code, {{Name}}. {{Expiry}} {{ExpiryMinutes}}", tokens);
        Assert.Equal("Hi Asha", p.Subject);
        Assert.Equal("482913 is your code, Asha. {{Expiry}} {{ExpiryMinutes}}", p.Body);
        Assert.Equal(["Expiry", "ExpiryMinutes"], p.Unresolved);
        Assert.False(p.Truncated);

        // An SMS is capped at 320 after rendering; the length reported is the rendered one.
        var sms = MessagingAdmin.Render("SMS", null, new string('x', 300) + "{{Name}}{{Name}}{{Name}}{{Name}}{{Name}}{{Name}}", tokens);
        Assert.Null(sms.Subject);
        Assert.True(sms.Truncated);
        Assert.Equal(320, sms.Body.Length);
        Assert.EndsWith("…", sms.Body);
        Assert.Equal(324, sms.Length);
    }

    [Fact]
    public void Sample_tokens_prefer_given_values_then_built_in_samples_then_brackets()
    {
        var given = new Dictionary<string, string?> { ["CustomerName"] = "Meera", ["RoleName"] = "  " };
        // A blank given value falls back to the built-in sample. Built-in names match
        // case-sensitively, so code misses Code, and names with no sample come back in brackets.
        var d = MessagingAdmin.SampleTokens(["CustomerName", "RoleName", "Code", "code", "Amount"], k => given.GetValueOrDefault(k));
        Assert.Equal("Meera", d["CustomerName"]);
        Assert.Equal("Manager", d["RoleName"]);
        Assert.Equal("482913", d["Code"]);
        Assert.Equal("[code]", d["code"]);
        Assert.Equal("[Amount]", d["Amount"]);
    }
}
