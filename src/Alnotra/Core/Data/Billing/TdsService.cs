using System.Globalization;
using System.Text;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Time;

namespace Alnotra.Core.Data.Billing;

/// <summary>The TDS register from whatever is recorded against invoices. Quarters follow the Indian fiscal year, Q1 April to June.</summary>
public sealed class TdsService
{
    /// <summary>Financial year and quarter a date falls in; a year starts in April so the first quarter is three good months.</summary>
    public static (string FinancialYear, byte Quarter) QuarterOf(DateOnly day)
    {
        var fy = InvoiceService.FinancialYear(day);
        // April to June is Q1 and January to March is Q4, so 10 Feb falls in Q4 and 10 Apr in Q1.
        byte q = day.Month switch { >= 4 and <= 6 => 1, >= 7 and <= 9 => 2, >= 10 and <= 12 => 3, _ => 4 };
        return (fy, q);
    }

    public static string Csv(TdsReport r)
    {
        // The header's fourteen names must stay in step with the fourteen values joined for each
        // row.
        var sb = new StringBuilder("Financial year,Quarter,Customer,Organisation,Customer GSTIN,Invoice,Section,Rate %,TDS,Deducted on,Form 16A,Certificate received,Cash received,Paid on\r\n");
        // Customer and certificate number go through Cell. Dates are dd-MM-yyyy and amounts use
        // invariant culture, so every row reads alike.
        foreach (var e in r.Entries)
            sb.Append(string.Join(',',
                e.FinancialYear, "Q" + e.Quarter, Cell(e.Customer), e.OrganisationCode, e.CustomerGstin ?? "", e.InvoiceNumber ?? "", e.Section,
                e.RatePercent.ToString("0.##", CultureInfo.InvariantCulture), e.Amount.ToString("0.00", CultureInfo.InvariantCulture),
                e.DeductedOn.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture), Cell(e.CertificateNumber ?? ""), e.CertificateReceivedOn?.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture) ?? "",
                e.CashReceived.ToString("0.00", CultureInfo.InvariantCulture),
                e.LastPaidAtUtc is { } p ? Ist.FromUtc(p).ToString("dd-MM-yyyy", CultureInfo.InvariantCulture) : "")).Append("\r\n");
        return sb.ToString();
    }

    // The register is read in Excel and pasted to accountants, and TDS lets them type the customer themselves — a name beginning with
    // = or + must not become a live formula when somebody opens it.
    private static string Cell(string s)
    {
        // A leading apostrophe makes the spreadsheet read the cell as text. It is added before
        // quoting, so it ends up inside the quotes.
        if (s.Length > 0 && "=+-@\t\r".Contains(s[0], StringComparison.Ordinal)) s = "'" + s;
        // A cell holding a comma, quote or line break is wrapped in quotes, with any inner quotes
        // doubled.
        return s.IndexOfAny([',', '"', '\n', '\r']) >= 0 ? "\"" + s.Replace("\"", "\"\"", StringComparison.Ordinal) + "\"" : s;
    }
}
