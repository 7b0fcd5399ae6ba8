namespace Alnotra.Core.Common.Validation;

using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Mobile numbers with a country dial code. Stored numbers are E.164 ("+919876543210"); India
/// keeps the stricter rules of <see cref="IndianFormats"/>, other countries take any 4 to 14
/// national digits so long as the whole stays within E.164's 15.
/// </summary>
public static class MobileNumber
{
    /// <summary>The dial-code picker's countries, India first.</summary>
    public static IReadOnlyList<DialCountry> Countries { get; } =
    [
        new("IN", "India", "+91"),
        new("AE", "United Arab Emirates", "+971"),
        new("AU", "Australia", "+61"),
        new("BD", "Bangladesh", "+880"),
        new("CA", "Canada", "+1"),
        new("DE", "Germany", "+49"),
        new("GB", "United Kingdom", "+44"),
        new("LK", "Sri Lanka", "+94"),
        new("MY", "Malaysia", "+60"),
        new("NP", "Nepal", "+977"),
        new("OM", "Oman", "+968"),
        new("QA", "Qatar", "+974"),
        new("SA", "Saudi Arabia", "+966"),
        new("SG", "Singapore", "+65"),
        new("US", "United States", "+1"),
    ];

    /// <summary>The dial code of an ISO country code, or the fallback when it is not listed.</summary>
    public static string DialFor(string? isoCode, string fallback) =>
        Countries.FirstOrDefault(c => string.Equals(c.IsoCode, isoCode?.Trim(), StringComparison.OrdinalIgnoreCase))?.DialCode
        ?? fallback;

    /// <summary>
    /// The E.164 form of a dial code and a national number, or null when the number does not fit
    /// that country. Spaces and dashes are dropped; an empty dial code means +91.
    /// </summary>
    public static string? ToE164(string? dial, string? number)
    {
        string code = string.IsNullOrWhiteSpace(dial) ? "+91" : dial.Trim();
        if (!code.StartsWith('+')) code = "+" + code;
        string digits = (number ?? "").Replace(" ", "", StringComparison.Ordinal).Replace("-", "", StringComparison.Ordinal);
        if (digits.Length == 0 || !digits.All(char.IsAsciiDigit) || !code[1..].All(char.IsAsciiDigit)) return null;
        if (code == "+91") return IndianFormats.NormaliseMobile(digits);
        if (digits[0] == '0') digits = digits.TrimStart('0');
        int total = code.Length - 1 + digits.Length;
        return digits.Length is >= 4 and <= 14 && total <= 15 ? code + digits : null;
    }

    /// <summary>
    /// A typed number and its picked dial code as one string: a number already starting with +
    /// stands as typed, otherwise the dial code goes in front. Null when nothing was typed.
    /// </summary>
    public static string? Combine(string? number, string? dial)
    {
        if (string.IsNullOrWhiteSpace(number)) return null;
        string typed = number.Trim();
        if (typed.StartsWith('+') || string.IsNullOrWhiteSpace(dial)) return typed;
        string code = dial.Trim();
        return (code.StartsWith('+') ? code : "+" + code) + typed;
    }

    /// <summary>
    /// Any typed form to E.164, or null when it is not a plausible mobile. A number without a +
    /// is read against the default dial code.
    /// </summary>
    public static string? Normalise(string? input, string defaultDial)
    {
        if (string.IsNullOrWhiteSpace(input)) return null;
        string typed = input.Trim();
        if (!typed.StartsWith('+')) return ToE164(defaultDial, new string(typed.Where(char.IsAsciiDigit).ToArray()));
        var (dial, digits) = Parse(typed, defaultDial);
        return ToE164(dial, digits);
    }

    /// <summary>
    /// Splits a stored number into its dial code and national digits, taking the longest listed
    /// code it starts with; a number without a listed code gets the default.
    /// </summary>
    public static (string Dial, string Digits) Parse(string? value, string defaultDial)
    {
        if (string.IsNullOrWhiteSpace(value)) return (defaultDial, "");
        string typed = value.Trim();
        string digits = new(typed.Where(char.IsAsciiDigit).ToArray());
        if (!typed.StartsWith('+')) return (defaultDial, digits);
        var code = Countries.Select(c => c.DialCode).Distinct()
            .Where(c => digits.StartsWith(c[1..], StringComparison.Ordinal))
            .OrderByDescending(c => c.Length).FirstOrDefault();
        return code is null ? (defaultDial, digits) : (code, digits[(code.Length - 1)..]);
    }

    /// <summary>
    /// The number masked for display: Indian numbers as <see cref="IndianFormats.MaskMobile"/>
    /// does, others keep the dial code and the last four digits.
    /// </summary>
    public static string Mask(string e164)
    {
        if (e164.StartsWith("+91", StringComparison.Ordinal)) return IndianFormats.MaskMobile(e164);
        var (dial, digits) = Parse(e164, "");
        return digits.Length < 6 || dial.Length == 0 ? "•••" : $"{dial} •••• {digits[^4..]}";
    }
}
