/*
 * These tests check how revenue is spread across calendar months in proportion to days, and the
 * monthly revenue report's totals, CSV and table forms.
 */
using Alnotra.Core.Data.Billing;

namespace Alnotra.Tests.Data;

public class RevenueTests
{
    [Fact]
    public void Spread_weights_months_by_day_and_loses_no_paisa()
    {
        // 16 January to 15 March spans 16 + 28 + 15 = 59 days. 300 × 16/59 ≈ 81.36, 300 × 28/59 ≈
        // 142.37 and 300 × 15/59 ≈ 76.27, which sum exactly to 300.
        var parts = RevenueRecognitionService.Spread(300m, new DateOnly(2026, 1, 16), new DateOnly(2026, 3, 15));
        // Each part is keyed by the first day of its month, as MonthOf returns below.
        Assert.Equal([(new DateOnly(2026, 1, 1), 81.36m), (new DateOnly(2026, 2, 1), 142.37m), (new DateOnly(2026, 3, 1), 76.27m)], parts);

        // A reversed range is one day: the whole amount in that month.
        Assert.Equal([(new DateOnly(2026, 5, 1), 99.99m)], RevenueRecognitionService.Spread(99.99m, new DateOnly(2026, 5, 20), new DateOnly(2026, 5, 1)));
        // A year from mid-July crosses the calendar year and still sums exactly.
        var year = RevenueRecognitionService.Spread(1000m, new DateOnly(2026, 7, 15), new DateOnly(2027, 7, 14));
        // From 15 July 2026 to 14 July 2027 touches 13 calendar months, July to July.
        Assert.Equal(13, year.Count);
        Assert.Equal(1000m, year.Sum(p => p.Amount));
        Assert.Equal(new DateOnly(2027, 7, 1), year[^1].Month);
        Assert.Equal(new DateOnly(2026, 2, 1), RevenueRecognitionService.MonthOf(new DateOnly(2026, 2, 28)));
    }

    [Fact]
    public void Report_totals_csv_and_table_line_up()
    {
        var r = new RevenueReport(new DateOnly(2026, 4, 1), new DateOnly(2026, 5, 31),
        [
            new RevenueMonth(new DateOnly(2026, 4, 1), 1200m, 100m, 1100m, new Dictionary<short, decimal> { [2] = 60m }, 40m),
            new RevenueMonth(new DateOnly(2026, 5, 1), 0m, 100m, 1000m, new Dictionary<short, decimal> { [1] = 70m, [2] = 30m }, 0m),
        ], new Dictionary<short, string> { [1] = "Shop, POS", [2] = "Books" });
        // Booked and recognised are sums over the months, while closing deferred comes from the
        // last month only. With no months it is zero.
        Assert.Equal((1200m, 200m, 1000m), (r.Booked, r.Recognised, r.DeferredClosing));
        Assert.Equal(0m, new RevenueReport(r.From, r.To, [], r.Products).DeferredClosing);

        // Product columns follow their ids, 1 then 2. A comma in a product name becomes a space in
        // the CSV. A product missing from a month shows 0.00, and the final column carries the
        // remaining amount.
        Assert.Equal(
            "Month,Booked,Recognised,Deferred (closing),Shop  POS,Books,Alnotra / organisation\r\n" +
            "2026-04,1200.00,100.00,1100.00,0.00,60.00,40.00\r\n" +
            "2026-05,0.00,100.00,1000.00,70.00,30.00,0.00\r\n", RevenueRecognitionService.Csv(r));

        var t = RevenueRecognitionService.Table(r);
        // The table keeps the product name unchanged and every row has one cell per column.
        Assert.Equal(["Month", "Booked", "Recognised", "Deferred (closing)", "Shop, POS", "Books", "Alnotra / organisation"], t.Columns);
        Assert.All(t.Rows, row => Assert.Equal(t.Columns.Count, row.Count));
        Assert.Equal(["Booked", "1200.00"], new[] { t.Kpis[0].Label, t.Kpis[0].Value });
        // Chart labels are short month and year. With no months there is no chart.
        Assert.Equal(["Apr 26", "May 26"], t.Chart!.Labels);
        Assert.Null(RevenueRecognitionService.Table(new RevenueReport(r.From, r.To, [], r.Products)).Chart);
    }
}
