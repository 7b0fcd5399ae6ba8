namespace Alnotra.Controls.Formatting;

/// <summary>A country's dialling code and how many national digits its mobile numbers have.</summary>
public sealed record DialCode(string Iso, string Country, string Code, int MinDigits, int MaxDigits)
{
    /// <summary>India, whose mobiles also start with 6, 7, 8 or 9.</summary>
    public bool IsIndia => Code == "+91";
}

/// <summary>What is wrong with a typed mobile number, if anything.</summary>
public enum PhoneProblem
{
    None = 0,
    /// <summary>Nothing typed where a number is required.</summary>
    Missing = 1,
    /// <summary>The code takes exactly one length, and this is not it.</summary>
    WrongLength = 2,
    /// <summary>The code takes a range of lengths, and this is outside it.</summary>
    OutOfRange = 3,
    /// <summary>An Indian number that does not start with 6, 7, 8 or 9.</summary>
    NotAMobile = 4,
}

/// <summary>
/// A mobile number held as one string - the dial code then the national digits, <c>+919876543210</c>
/// - and the rules for its parts.
/// </summary>
public static class PhoneNumber
{
    /// <summary>The codes offered, India first. One entry per code: +1 covers the US and Canada.</summary>
    public static IReadOnlyList<DialCode> Codes { get; } =
    [
        new("IN", "India", "+91", 10, 10),
        new("AE", "United Arab Emirates", "+971", 9, 9),
        new("AU", "Australia", "+61", 9, 9),
        new("BD", "Bangladesh", "+880", 10, 10),
        new("DE", "Germany", "+49", 10, 11),
        new("GB", "United Kingdom", "+44", 10, 10),
        new("LK", "Sri Lanka", "+94", 9, 9),
        new("MY", "Malaysia", "+60", 9, 10),
        new("NP", "Nepal", "+977", 10, 10),
        new("OM", "Oman", "+968", 8, 8),
        new("QA", "Qatar", "+974", 8, 8),
        new("SA", "Saudi Arabia", "+966", 9, 9),
        new("SG", "Singapore", "+65", 8, 8),
        new("US", "United States, Canada", "+1", 10, 10),
    ];

    /// <summary>The entry for a code ("+44", or "44"); an unknown or empty one gives the first, India.</summary>
    public static DialCode Find(string? code)
    {
        var wanted = code?.Trim() ?? string.Empty;
        if (wanted.Length > 0 && wanted[0] != '+') wanted = "+" + wanted;
        return Codes.FirstOrDefault(c => c.Code == wanted) ?? Codes[0];
    }

    /// <summary>
    /// The code and the national digits of a held number. A number starting with + takes the
    /// longest listed code it starts with; anything else, or a + with no listed code, is read
    /// against <paramref name="defaultCode"/>. Digits are returned as they stand, not cut to length.
    /// </summary>
    public static (DialCode Code, string Digits) Split(string? value, string defaultCode)
    {
        var fallback = Find(defaultCode);
        if (string.IsNullOrWhiteSpace(value)) return (fallback, string.Empty);

        var typed = value.Trim();
        var digits = new string(typed.Where(char.IsAsciiDigit).ToArray());
        if (typed[0] != '+') return (fallback, digits);

        var code = Codes.Where(c => digits.StartsWith(c.Code[1..], StringComparison.Ordinal))
                        .OrderByDescending(c => c.Code.Length)
                        .FirstOrDefault();
        return code is null ? (fallback, digits) : (code, digits[(code.Code.Length - 1)..]);
    }

    /// <summary>The held form: the code then the digits, or null when no digit was typed.</summary>
    public static string? Join(string code, string? digits) =>
        string.IsNullOrEmpty(digits) ? null : code + digits;

    /// <summary>
    /// Digits only, at most the code's length. A pasted number longer than that loses its leading
    /// zeros (the 00 of an international call, or a trunk 0), then its own dial code, then a trunk 0
    /// after it, so "0091 90000 00000", "+91 0 90000 00000", "+91 90000 00000" and "090000 00000"
    /// all give "9000000000".
    /// </summary>
    public static string CleanDigits(string? text, DialCode code)
    {
        var digits = new string((text ?? string.Empty).Where(char.IsAsciiDigit).ToArray());
        var prefix = code.Code[1..];
        while (digits.Length > code.MaxDigits && digits[0] == '0')
            digits = digits[1..];
        if (digits.Length > code.MaxDigits && digits.StartsWith(prefix, StringComparison.Ordinal))
            digits = digits[prefix.Length..];
        while (digits.Length > code.MaxDigits && digits[0] == '0')
            digits = digits[1..];
        return digits.Length > code.MaxDigits ? digits[..code.MaxDigits] : digits;
    }

    /// <summary>The first thing wrong with the digits for this code, or <see cref="PhoneProblem.None"/>.
    /// Empty is only a problem when the number is required.</summary>
    public static PhoneProblem Problem(DialCode code, string? digits, bool required)
    {
        if (string.IsNullOrEmpty(digits)) return required ? PhoneProblem.Missing : PhoneProblem.None;
        if (code.MinDigits == code.MaxDigits && digits.Length != code.MaxDigits) return PhoneProblem.WrongLength;
        if (digits.Length < code.MinDigits || digits.Length > code.MaxDigits) return PhoneProblem.OutOfRange;
        if (code.IsIndia && digits[0] is < '6' or > '9') return PhoneProblem.NotAMobile;
        return PhoneProblem.None;
    }
}
