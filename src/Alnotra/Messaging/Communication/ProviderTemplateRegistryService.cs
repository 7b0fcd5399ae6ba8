/*
 * Lists the allowed template categories, header formats and statuses. It also counts DLT-style
 * {#name#} variables and serializes two kinds of component JSON: a BODY-only form for DLT, and a
 * HEADER/BODY/BUTTONS form in WhatsApp style. ProviderTemplateComponents.Parse reads the type,
 * text, format, buttons and url keys written here.
 */
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Alnotra.Messaging.Communication;

public sealed partial class ProviderTemplateRegistryService
{
    public static readonly IReadOnlyList<string> Categories =
        ["UTILITY", "AUTHENTICATION", "MARKETING"];

    public static readonly IReadOnlyList<string> HeaderFormats =
        ["NONE", "TEXT", "IMAGE",
         "VIDEO", "DOCUMENT"];

    public static readonly IReadOnlyList<string> Statuses =
        ["APPROVED", "PENDING",
         "REJECTED", "PAUSED"];

    /// <summary>
    /// Matches letters only between {# and #}, as in "{#var#}", so names with digits or underscores
    /// are not counted.
    /// </summary>
    [GeneratedRegex(@"\{#\s*[A-Za-z]+\s*#\}")]
    private static partial Regex DltPlaceholder();

    public static int CountDltVariables(string? text)
        => string.IsNullOrEmpty(text) ? 0 : DltPlaceholder().Count(text);

    /// <summary>Builds MSG91-style Components for DLT: a single BODY
    /// component whose text carries the {#var#} placeholders.</summary>
    public static string DltComponents(string text) => JsonSerializer.Serialize(new object[]
    {
        new { type = "BODY", text },
    });

    /// <summary>Builds WhatsApp-component-shaped JSON (HEADER/BODY/BUTTONS
    /// with {{n}} placeholders).</summary>
    public static string WhatsAppComponents(string headerFormat, string bodyText, int buttonParameterCount)
    {
        var components = new List<object>();
        // A NONE header in any casing leaves out the HEADER component. Other formats are
        // uppercased but not checked against HeaderFormats.
        if (!string.Equals(headerFormat, "NONE", StringComparison.OrdinalIgnoreCase))
            components.Add(new { type = "HEADER", format = headerFormat.ToUpperInvariant() });
        components.Add(new { type = "BODY", text = bodyText });
        // Every button gets the url "{{1}}", so Parse counts each one: a buttonParameterCount of 2
        // parses back as 2 buttons. A count of zero or less adds no BUTTONS component.
        if (buttonParameterCount > 0)
            components.Add(new
            {
                type = "BUTTONS",
                buttons = Enumerable.Range(1, buttonParameterCount)
                    .Select(i => new { type = "URL", text = $"Button {i}", url = "{{1}}" })
                    .ToArray(),
            });
        return JsonSerializer.Serialize(components);
    }
}
