using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Content;

namespace Alnotra.Core.Data.Billing;

/// <summary>
/// Spreads invoice revenue over the months its service actually falls in.
/// The ledger must never count a July-to-December subscription as a January cash surprise.
/// Recurring lines are weighted by day: a mid-month start is not rounded to a whole month.
/// One-off charges land in the invoice month.
/// </summary>
public sealed class RevenueRecognitionService
{
    private static readonly InvoiceStatus[] Booked = [InvoiceStatus.Issued, InvoiceStatus.PartiallyPaid, InvoiceStatus.Paid];

    /// <summary>The first day of the month a date falls in.</summary>
    public static DateOnly MonthOf(DateOnly d) => new(d.Year, d.Month, 1);

    /// <summary>Splits an amount across whole months from the month of <c>from</c> to the month of <c>to</c>, each month weighted by its days inside the range.</summary>
    public static IReadOnlyList<(DateOnly Month, decimal Amount)> Spread(decimal amount, DateOnly from, DateOnly to)
    {
        // A reversed range collapses to the single day at from, so totalDays is at least 1 and the
        // division below never sees zero.
        if (to < from) to = from;
        // Both ends count, so 1 Jan to 31 Jan is 31 days.
        var totalDays = to.DayNumber - from.DayNumber + 1;
        var list = new List<(DateOnly, decimal)>();
        decimal spent = 0m;
        // Starting at the first of from's month means the loop visits every calendar month the
        // range touches, including partial ones. Example: 300 from 16 Jan to 15 Mar 2026 is 59
        // days. January gets 300×16/59 = 81.36, February gets 300×28/59 = 142.37, and March takes
        // the remaining 76.27.
        for (var m = MonthOf(from); m <= to; m = m.AddMonths(1))
        {
            // The month is clipped to the range, so a first or last month counts only its days
            // inside it.
            var mFrom = m < from ? from : m;
            var mTo = m.AddMonths(1).AddDays(-1) > to ? to : m.AddMonths(1).AddDays(-1);
            var days = mTo.DayNumber - mFrom.DayNumber + 1;
            // The last month takes whatever is left, so rounding never loses a paisa.
            var part = m.AddMonths(1) > to ? amount - spent : Math.Round(amount * days / (decimal)totalDays, 2, MidpointRounding.AwayFromZero);
            // spent adds up the rounded parts, so the remainder given to the last month makes the
            // parts sum to exactly amount.
            spent += part;
            list.Add((m, part));
        }
        return list;
    }

    /// <summary>The report as CSV: one row per month, a column per product.</summary>
    public static string Csv(RevenueReport r)
    {
        // This is the union of products across all months, sorted, which fixes one column order
        // for every row. A month without a product prints 0.00 for it.
        var ids = r.Months.SelectMany(m => m.ByProduct.Keys).Distinct().Order().ToList();
        var sb = new System.Text.StringBuilder();
        // Product names are not quoted, so their commas become spaces to keep the column count
        // intact. An unknown id falls back to the id itself. The extra comma appears only when
        // there are product columns.
        sb.Append("Month,Booked,Recognised,Deferred (closing),").Append(string.Join(',', ids.Select(p => r.Products.GetValueOrDefault(p, p.ToString(System.Globalization.CultureInfo.InvariantCulture)).Replace(",", " ", StringComparison.Ordinal)))).Append(ids.Count > 0 ? "," : "").Append("Alnotra / organisation\r\n");
        foreach (var m in r.Months)
        {
            sb.Append(m.Month.ToString("yyyy-MM", System.Globalization.CultureInfo.InvariantCulture)).Append(',').Append(N(m.Booked)).Append(',').Append(N(m.Recognised)).Append(',').Append(N(m.DeferredClosing)).Append(',').Append(string.Concat(ids.Select(p => N(m.ByProduct.GetValueOrDefault(p)) + ","))).Append(N(m.Unassigned)).Append("\r\n");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Invariant culture keeps the decimal point a dot. A locale with a decimal comma would split
    /// each amount across two CSV cells.
    /// </summary>
    private static string N(decimal v) => v.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>The same numbers as a report table — one row per month, a column per service — with booked/recognised/deferred as KPIs and the flow as a line chart.</summary>
    public static ReportTable Table(RevenueReport r)
    {
        // This uses the same ordering as Csv, so the table and the export line up column for
        // column.
        var products = r.Months.SelectMany(m => m.ByProduct.Keys).Distinct().Order().ToList();
        var rows = r.Months.Select(m => (IReadOnlyList<string>)[m.Month.ToString("yyyy-MM", System.Globalization.CultureInfo.InvariantCulture), N(m.Booked), N(m.Recognised), N(m.DeferredClosing), .. products.Select(p => N(m.ByProduct.GetValueOrDefault(p))), N(m.Unassigned)]).ToList();
        var labels = r.Months.Select(m => m.Month.ToString("MMM yy", System.Globalization.CultureInfo.InvariantCulture)).ToList();
        // Headers must follow the row layout: four fixed columns, then the products, then the
        // unassigned figure last.
        return new ReportTable("Revenue recognition",
            ["Month", "Booked", "Recognised", "Deferred (closing)", .. products.Select(p => r.Products.GetValueOrDefault(p, p.ToString(System.Globalization.CultureInfo.InvariantCulture))), "Alnotra / organisation"], rows,
            Note: "Taxable values, GST excluded. Subscription revenue is recognised over each line's service period; one-off lines in the invoice month; credit notes first reduce what is still deferred.")
        {
            Kpis = [new ReportKpi("Booked", N(r.Booked)), new ReportKpi("Recognised", N(r.Recognised)), new ReportKpi("Deferred revenue (closing)", N(r.DeferredClosing))],
            Chart = labels.Count == 0 ? null : new ReportChart("line", "Recognised revenue and deferred balance", labels,
                [new ReportSeries("Recognised", r.Months.Select(m => m.Recognised).ToList()), new ReportSeries("Deferred (closing)", r.Months.Select(m => m.DeferredClosing).ToList())])
        };
    }
}
