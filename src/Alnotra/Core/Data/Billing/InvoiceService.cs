using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

/// <summary>Arithmetic shared by invoice generators.
/// Rounding is to paise, half away from zero.</summary>
public sealed class InvoiceService
{
    public const short ForeignCountryStateId = 96;

    private static readonly string[] Ones = ["", "One", "Two", "Three", "Four", "Five",
        "Six", "Seven", "Eight", "Nine", "Ten", "Eleven", "Twelve", "Thirteen", "Fourteen",
        "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen"];
    private static readonly string[] Tens = ["", "", "Twenty", "Thirty", "Forty", "Fifty",
        "Sixty", "Seventy", "Eighty", "Ninety"];

    public const int FxRateMaxAgeDays = 31;

    /// <summary>Financial year label (April start), e.g. 2026-06-10 → "2026-27".</summary>
    public static string FinancialYear(DateOnly d)
    {
        int start = d.Month >= 4 ? d.Year : d.Year - 1;
        // The end year has two digits, so 1999 gives "1999-00".
        return $"{start}-{(start + 1) % 100:00}";
    }

    /// <summary>GST on a taxable amount. Intra-state splits half/half; inter-state is all IGST.
    /// Rates here are percentages (9 = 9%). Returns (CGST, SGST, IGST).</summary>
    public static (decimal cgst, decimal sgst, decimal igst) Tax(decimal taxable, decimal ratePercent, bool interState)
    {
        if (interState)
            return (0m, 0m, Round(taxable * ratePercent / 100m));
        // Each half is rounded on its own, so CGST+SGST can differ from IGST by a paisa. At 5%,
        // 0.50 gives 0.01 each but IGST 0.03.
        decimal half = Round(taxable * ratePercent / 200m);
        return (half, half, 0m);
    }

    private static decimal Round(decimal v) => Math.Round(v, 2, MidpointRounding.AwayFromZero);

    /// <summary>Back out (taxable, CGST, SGST, IGST) from a GST-inclusive amount.
    /// No tax means the amount stands.</summary>
    public static (decimal taxable, decimal cgst, decimal sgst, decimal igst) BackOut(
        decimal inclusive, decimal ratePercent, bool interState)
    {
        if (ratePercent <= 0)
            return (inclusive, 0m, 0m, 0m);
        // Taxable is rounded and GST is the difference, so no paisa is lost: 118 at 18% gives 100
        // and 18.
        decimal taxable = Round(inclusive * 100m / (100m + ratePercent));
        decimal gst = inclusive - taxable;
        // CGST takes the rounded half and SGST the remainder, so the parts always sum to the
        // inclusive amount. For example, 0.05 of GST splits 0.03/0.02.
        return interState ? (taxable, 0m, 0m, gst) : (taxable, Round(gst / 2m), gst - Round(gst / 2m), 0m);
    }

    /// <summary>The part of a foreign-currency invoice's amount still outstanding. Null when
    /// the invoice has no foreign leg.</summary>
    public static decimal? ForeignDue(Invoice inv)
    {
        if (inv.CurrencyCode == "INR" || inv.ForeignCurrencyTotal is not { } foreignTotal) return null;
        if (inv.AmountDue <= 0) return 0m;
        // A zero total would divide by zero, and a due at or above the total gives the whole
        // foreign total.
        if (inv.GrandTotal <= 0 || inv.AmountDue >= inv.GrandTotal) return foreignTotal;
        // The foreign total is prorated by the INR share still due: a foreign total of 1000 with
        // 250 due of 500 gives 500.00.
        return Math.Round(foreignTotal * inv.AmountDue / inv.GrandTotal, 2, MidpointRounding.AwayFromZero);
    }

    /// <summary>Indian numbering words, for invoice footers.</summary>
    public static string AmountInWords(decimal amount)
    {
        long rupees = (long)Math.Floor(Math.Abs(amount));
        int paise = (int)Math.Round((Math.Abs(amount) - rupees) * 100, MidpointRounding.AwayFromZero);
        string r = rupees == 0 ? "Zero" : Words(rupees);
        return "Rupees " + r + (paise > 0 ? " and " + Words(paise) + " Paise" : "") + " only";
    }

    private static string Words(long n)
    {
        if (n == 0) return "";
        if (n < 20) return Ones[n];
        if (n < 100) return (Tens[n / 10] + " " + Ones[n % 10]).Trim();
        if (n < 1_000) return (Ones[n / 100] + " Hundred " + Words(n % 100)).Trim();
        // Indian grouping: a lakh is 100,000 and a crore 10,000,000. Crores recurse, so
        // 1,000,000,000 is "One Hundred Crore".
        if (n < 100_000) return (Words(n / 1_000) + " Thousand " + Words(n % 1_000)).Trim();
        if (n < 10_000_000) return (Words(n / 100_000) + " Lakh " + Words(n % 100_000)).Trim();
        return (Words(n / 10_000_000) + " Crore " + Words(n % 10_000_000)).Trim();
    }
}
