/*
 * Reads a template's components JSON into a TemplateShape made of the highest body placeholder
 * number, the uppercased header format, the count of buttons whose url holds a placeholder, and
 * the body text. The input may be a bare array or an object that wraps the array under
 * "components". Blank input, a non-array root or malformed JSON all yield the empty shape (0,
 * NONE, 0, null). Property lookups try the exact name first, then a case-insensitive match.
 */
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Alnotra.Messaging.Communication;

public static class ProviderTemplateComponents
{
    /// <summary>
    /// Matches {{n}} with optional whitespace inside the braces and captures the digits, so "{{ 2
    /// }}" captures "2".
    /// </summary>
    private static readonly Regex Placeholder = new(@"\{\{\s*(\d+)\s*\}\}",
        RegexOptions.Compiled);

    /// <summary>
    /// Returns the largest placeholder number, not how many there are: "{{1}} then {{3}}" gives 3,
    /// and text with no placeholders gives 0.
    /// </summary>
    public static int HighestPlaceholder(string? text)
    {
        if (string.IsNullOrEmpty(text)) return 0;
        var n = 0;
        foreach (Match m in Placeholder.Matches(text))
        {
            // Digit runs too large for an int fail TryParse and are skipped rather than throwing.
            if (int.TryParse(m.Groups[1].Value, out var v) && v > n) n = v;
        }
        return n;
    }

    public static TemplateShape Parse(string? componentsJson)
    {
        if (string.IsNullOrWhiteSpace(componentsJson))
            return new TemplateShape(0, "NONE", 0, null);

        try
        {
            using var doc = JsonDocument.Parse(componentsJson);
            var root = doc.RootElement;
            if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("components", out var inner))
                root = inner;
            if (root.ValueKind != JsonValueKind.Array)
                return new TemplateShape(0, "NONE", 0, null);

            var body = 0;
            var header = "NONE";
            var button = 0;
            string? bodyText = null;

            foreach (var component in root.EnumerateArray())
            {
                var type = ReadString(component, "type") ?? string.Empty;
                // Each BODY component overwrites the earlier one, so only the last BODY counts.
                if (type.Equals("BODY", StringComparison.OrdinalIgnoreCase))
                {
                    bodyText = ReadString(component, "text");
                    body = HighestPlaceholder(bodyText);
                }
                else if (type.Equals("HEADER", StringComparison.OrdinalIgnoreCase))
                {
                    // A header with no string format is treated as TEXT.
                    header = (ReadString(component, "format") ?? "TEXT")
                        .ToUpperInvariant();
                }
                else if (type.Equals("BUTTONS", StringComparison.OrdinalIgnoreCase)
                         && component.TryGetProperty("buttons", out var buttons)
                         && buttons.ValueKind == JsonValueKind.Array)
                {
                    foreach (var b in buttons.EnumerateArray())
                    {
                        // Counts buttons, not placeholders: a url containing {{1}} and {{2}} still
                        // adds only one.
                        if (HighestPlaceholder(ReadString(b, "url")) > 0) button++;
                    }
                }
            }

            return new TemplateShape(body, header, button, bodyText);
        }
        catch (JsonException) { return new TemplateShape(0, "NONE", 0, null); }
    }

    private static string? ReadString(JsonElement element, string propertyName)
    {
        if (element.ValueKind != JsonValueKind.Object) return null;
        // Try the exact camelCase name first (fast path); fall back to a case-insensitive
        // scan so we tolerate providers that emit PascalCase keys.
        if (element.TryGetProperty(propertyName, out var exact))
            return exact.ValueKind == JsonValueKind.String ? exact.GetString() : null;
        // Reached only when the exact name is absent. NameEquals skips the exact spelling, so only
        // a different-case match such as "Text" for "text" is returned. An exact match that is not
        // a string returns null above without scanning.
        foreach (var prop in element.EnumerateObject())
        {
            if (!prop.NameEquals(propertyName)
                && string.Equals(prop.Name, propertyName, StringComparison.OrdinalIgnoreCase)
                && prop.Value.ValueKind == JsonValueKind.String)
                return prop.Value.GetString();
        }
        return null;
    }
}
