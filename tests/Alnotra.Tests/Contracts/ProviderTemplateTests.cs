/*
 * Round-trips provider template component JSON through ProviderTemplateComponents.Parse. The
 * registry service builds WhatsApp and DLT component arrays, and the parser reads them back into a
 * TemplateShape of highest placeholder, header kind, button count and body text. Anything
 * unreadable falls back to one empty shape.
 */
using System.Text.Json;
using Alnotra.Messaging.Communication;

namespace Alnotra.Tests.Contracts;

public class ProviderTemplateTests
{
    [Fact]
    public void WhatsApp_components_read_back_as_the_shape_they_were_built_from()
    {
        // Placeholders need not be in order: the highest number, 3, is recorded, and the header
        // kind comes back upper-cased.
        var json = ProviderTemplateRegistryService.WhatsAppComponents("image", "Hi {{1}}, your order {{3}} ships {{2}}", 2);
        var shape = ProviderTemplateComponents.Parse(json);
        Assert.Equal(new TemplateShape(3, "IMAGE", 2, "Hi {{1}}, your order {{3}} ships {{2}}"), shape);

        // A header kind of None in any case gives a NONE header with no placeholders.
        var plain = ProviderTemplateComponents.Parse(ProviderTemplateRegistryService.WhatsAppComponents("None", "Thanks", 0));
        Assert.Equal(new TemplateShape(0, "NONE", 0, "Thanks"), plain);
    }

    [Fact]
    public void Parse_accepts_wrapped_and_differently_cased_components_and_survives_bad_input()
    {
        // The parser accepts an array wrapped in an object, property names in any case and spaces
        // inside the braces. A header without a format reads as TEXT. Only the first button url
        // holds a placeholder, so the count is 1.
        var wrapped = """{"components":[{"Type":"header"},{"TYPE":"body","Text":"{{ 2 }} of {{1}}"},{"type":"BUTTONS","buttons":[{"url":"https://x/{{1}}"},{"url":"https://x/static"}]}]}""";
        Assert.Equal(new TemplateShape(2, "TEXT", 1, "{{ 2 }} of {{1}}"), ProviderTemplateComponents.Parse(wrapped));

        // Null, malformed JSON and a lone object that is not an array all collapse to the same
        // empty shape with a null body rather than throwing.
        var empty = new TemplateShape(0, "NONE", 0, null!);
        Assert.Equal(empty, ProviderTemplateComponents.Parse(null));
        Assert.Equal(empty, ProviderTemplateComponents.Parse("{not json"));
        Assert.Equal(empty, ProviderTemplateComponents.Parse("""{"type":"BODY"}"""));
        // Non-numeric tokens are skipped, and a number too large for an int is skipped rather than
        // overflowing, which leaves 0.
        Assert.Equal(0, ProviderTemplateComponents.HighestPlaceholder("{{x}} {{99999999999}}"));
    }

    [Fact]
    public void Dlt_templates_count_every_variable_and_wrap_the_text_in_one_body()
    {
        const string text = "OTP {#var#} for {# numeric #} valid {#var#} min {#v1#}";
        // Four brace-hash tokens yield a count of 3, and null text counts as none.
        Assert.Equal(3, ProviderTemplateRegistryService.CountDltVariables(text));
        Assert.Equal(0, ProviderTemplateRegistryService.CountDltVariables(null));

        // DLT text is kept unchanged as the single BODY component of an array, and the shared
        // parser reads it back as body text.
        using var doc = JsonDocument.Parse(ProviderTemplateRegistryService.DltComponents(text));
        var body = Assert.Single(doc.RootElement.EnumerateArray());
        Assert.Equal("BODY", body.GetProperty("type").GetString());
        Assert.Equal(text, body.GetProperty("text").GetString());
        Assert.Equal(text, ProviderTemplateComponents.Parse(doc.RootElement.GetRawText()).BodyText);
    }
}
