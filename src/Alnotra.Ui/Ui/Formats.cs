using System.Globalization;
using Alnotra.Core.Common.Time;
using Alnotra.Core.Common.Validation;

namespace Alnotra.Ui;

/// <summary>
/// Display formatters — one place for how money, counts and timestamps read.
///
/// All numbers use the Indian grouping (lakh / crore). Every app is India-first, every tenant
/// currency is INR, and inventing a second number format would make the totals conflict — which
/// is precisely the sort of bug this layer exists to prevent.
/// </summary>
public static class Formats
{
    private static readonly CultureInfo India = CreateIndia();

    private static CultureInfo CreateIndia()
    {
        CultureInfo ci = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        ci.NumberFormat.NumberGroupSizes = [3, 2];
        ci.NumberFormat.CurrencyGroupSizes = [3, 2];
        ci.NumberFormat.NumberDecimalSeparator = ".";
        ci.NumberFormat.NumberGroupSeparator = ",";
        return CultureInfo.ReadOnly(ci);
    }

    /// <summary>₹ with the rupee sign and two decimals — the convention every Alnotra screen uses.</summary>
    public static string Money(decimal amount) =>
        (amount < 0 ? "−₹ " : "₹ ") + Math.Abs(amount).ToString("#,##0.00", India);

    /// <summary>An integer count, grouped for readability.</summary>
    public static string Count(long value) => value.ToString("#,##0", India);

    /// <summary>24-hour IST — the only timestamp style an Alnotra screen shows.</summary>
    public static string DateTime(DateTime? utc) => utc is null ? "—" : Ist.Format(utc.Value);

    /// <summary>Date in IST.</summary>
    public static string Date(DateTime? utc) =>
        utc is null ? "—" : Ist.FromUtc(utc.Value).ToString("dd MMM yyyy", CultureInfo.InvariantCulture);

    /// <summary>Masked mobile number, never the raw digits.</summary>
    public static string MaskedMobile(string? e164) => string.IsNullOrWhiteSpace(e164) ? "—" : MobileNumber.Mask(e164);

    /// <summary>
    /// Formats an E.164 mobile for display — <c>+91 98765 43210</c> for a 10-digit national number.
    /// Anything else comes back unchanged, so a free-text entry a customer typed still shows as they
    /// typed it. Display only — nothing that matters parses this string, so there is no way for the
    /// grouping to corrupt a saved number.
    /// </summary>
    public static string Mobile(string? e164)
    {
        if (string.IsNullOrWhiteSpace(e164)) return "—";
        (string country, string national) = MobileNumber.Parse(e164, "+91");

        // Only the 10-digit shape is grouped. Anything else is instantly readable once the
        // country code is in place, and guessing a grouping for other countries would be the wrong kind
        // of clever.
        return national.Length == 10 ? $"{country} {national[..5]} {national[5..]}" : e164;
    }

    /// <summary>
    /// Splits a PascalCase identifier into words — <c>CustomerOrder</c> becomes "Customer order". The
    /// one thing every screen that renders an identifier has to do. An empty value comes back empty
    /// rather than faking one.
    /// </summary>
    public static string Words(string name)
    {
        if (string.IsNullOrEmpty(name)) return "";
        var sb = new System.Text.StringBuilder(name.Length + 4);
        for (int i = 0; i < name.Length; i++)
        {
            char c = name[i];

            // Split before an upper-case letter that starts a new word — but only where the previous
            // letter was not upper case, so a run of capitals is not split letter by letter.
            if (i > 0 && char.IsUpper(c) && !char.IsUpper(name[i - 1])) sb.Append(' ').Append(char.ToLowerInvariant(c));
            else sb.Append(i == 0 ? char.ToUpperInvariant(c) : c);
        }
        return sb.ToString();
    }
}
