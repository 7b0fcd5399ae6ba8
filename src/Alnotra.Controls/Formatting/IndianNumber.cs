using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Alnotra.Controls.Formatting;

/// <summary>
/// Indian digit grouping — <c>12,34,567.89</c>: last three digits, then pairs — and
/// the parse that undoes both that and the west's <c>1,234,567</c>, so a paste from
/// either side of the border lands the same value.
/// </summary>
public static class IndianNumber
{
    /// <summary>
    /// <paramref name="value"/> to grouped text with a fixed decimal count. A count
    /// outside 0..6 is refused rather than guessed at.
    /// </summary>
    public static string Format(decimal value, int decimals = 2, bool grouping = true)
    {
        if (decimals is < 0 or > 6)
            throw new ArgumentOutOfRangeException(nameof(decimals), "Between 0 and 6.");

        // A negative value that rounds to zero does not compare below zero, so -0.004 at 2
        // decimals formats as "0.00", not "-0.00".
        decimal r = decimal.Round(value, decimals, MidpointRounding.AwayFromZero);
        bool negative = r < 0;
        // Invariant culture guarantees a '.' point and no grouping, so the split below finds the
        // integer digits.
        string plain = Math.Abs(r).ToString($"F{decimals.ToString(CultureInfo.InvariantCulture)}",
            CultureInfo.InvariantCulture);

        int dot = plain.IndexOf('.');
        string intPart = dot < 0 ? plain : plain[..dot];
        // The fraction keeps its dot, so it is appended as is.
        string frac = dot < 0 ? string.Empty : plain[dot..];

        return (negative ? "-" : string.Empty)
             + (grouping ? Group(intPart) : intPart)
             + frac;
    }

    /// <summary>Null is the empty string — a blank field stays blank.</summary>
    public static string Format(decimal? value, int decimals = 2, bool grouping = true) =>
        value is { } v ? Format(v, decimals, grouping) : string.Empty;

    /// <summary>
    /// Strips spaces, grouping commas, the rupee sign and a leading <c>Rs.</c>, so both
    /// lakh-grouped and west-grouped text land the same value. False on actual garbage.
    /// </summary>
    public static bool TryParse(string? text, out decimal value)
    {
        value = 0;
        if (IsBlank(text)) return false;

        var sb = new System.Text.StringBuilder(text!.Length);
        foreach (char c in text)
        {
            // These characters are stripped anywhere, not only at group positions, so "1,2,3"
            // parses as 123.
            if (c is ' ' or ',' or '\u00A0' or '₹') continue;
            sb.Append(c);
        }
        string cleaned = sb.ToString();
        // Spaces are already gone, so "Rs. 1,000" arrives as "Rs.1000". Only a leading prefix is
        // removed, so "-Rs.5" fails.
        if (cleaned.StartsWith("Rs.", StringComparison.OrdinalIgnoreCase)) cleaned = cleaned[3..];
        if (cleaned.Length == 0 || cleaned == "-" || cleaned == ".") return false;

        // Only a leading sign and a decimal point are allowed. Exponents, currency symbols and
        // other text make it return false.
        return decimal.TryParse(cleaned, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
            CultureInfo.InvariantCulture, out value);
    }

    /// <summary>Null, empty, and whitespace all answer <c>true</c>.</summary>
    public static bool IsBlank([NotNullWhen(false)] string? text) => string.IsNullOrWhiteSpace(text);

    // Last three digits whole, then pairs. "123456789" → "12,34,56,789". Below 1,000 it
    // is unchanged, so small amounts look exactly as they always did.
    internal static string Group(string digits)
    {
        if (digits.Length <= 3) return digits;
        string last = digits[^3..], rest = digits[..^3];
        var sb = new System.Text.StringBuilder(digits.Length + digits.Length / 2);

        // The leading group is the odd one out: 12345678 → [1][23][45][678].
        int head = rest.Length % 2;
        // With an even-length rest there is no short head, e.g. "1234567" gives rest "1234" and
        // "12,34,567".
        if (head > 0) sb.Append(rest, 0, head);
        for (int i = head; i < rest.Length; i += 2)
        {
            // A comma goes before every pair except the first thing written: "123456" gives rest
            // "123", head "1", then "1,23,456".
            if (sb.Length > 0) sb.Append(',');
            sb.Append(rest, i, 2);
        }
        return sb.Append(',').Append(last).ToString();
    }
}
