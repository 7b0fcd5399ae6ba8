/*
 * Checks that PaymentsAdmin.ReadSettlementCsv turns an uploaded sheet into a request of rows, and
 * that it refuses an empty or over-long sheet as a whole.
 */
using System.Text;
using Alnotra.Admin.Services;
using Alnotra.Payments.Contracts;

namespace Alnotra.Tests.AdminConsole;

public class PaymentsAdminTests
{
    private static readonly SettlementColumnMap Map = new() { PaymentReference = "payment id", Gross = "Amount" };

    /// <summary>
    /// Optionally prefixes the UTF-8 byte order mark, which lets the first test show the reader
    /// still finds the first header.
    /// </summary>
    private static Stream Utf8(string text, bool bom = false) =>
        new MemoryStream((bom ? Encoding.UTF8.GetPreamble() : []).Concat(Encoding.UTF8.GetBytes(text)).ToArray());

    [Fact]
    public void A_settlement_sheet_reads_into_rows_keyed_by_trimmed_header()
    {
        var csv = " Payment ID ,Amount,Note\r\npay_1, 100.50 ,\"two\nlines\"\r\n , ,\r\npay_2,7\r\n";
        var result = PaymentsAdmin.ReadSettlementCsv("june.csv", Utf8(csv, bom: true), Map);

        Assert.True(result.IsSuccess);
        var req = result.Value!;
        Assert.Equal("june.csv", req.FileName);
        Assert.Same(Map, req.ColumnMap);
        Assert.Equal([2, 5], req.Rows.Select(r => r.Line));
        Assert.Equal("pay_1", req.Rows[0].Cells["payment id"]);
        Assert.Equal("100.50", req.Rows[0].Cells["AMOUNT"]);
        Assert.Equal("two\nlines", req.Rows[0].Cells["Note"]);
        Assert.Null(req.Rows[1].Cells["Note"]);
    }

    [Fact]
    public void An_empty_or_oversized_sheet_is_refused_whole()
    {
        Assert.Equal("settlement.empty", PaymentsAdmin.ReadSettlementCsv("a.csv", Utf8(""), Map).Error!.Code);

        var rows = new StringBuilder("id,amount\n");
        // Exactly 20,000 data rows pass; one more fails, with no partial value.
        for (var i = 0; i < 20_000; i++) rows.Append("p,1\n");
        Assert.True(PaymentsAdmin.ReadSettlementCsv("b.csv", Utf8(rows.ToString()), Map).IsSuccess);
        rows.Append("p,1\n");
        var big = PaymentsAdmin.ReadSettlementCsv("c.csv", Utf8(rows.ToString()), Map);
        Assert.Equal("settlement.too_big", big.Error!.Code);
        Assert.Null(big.Value);
    }
}
