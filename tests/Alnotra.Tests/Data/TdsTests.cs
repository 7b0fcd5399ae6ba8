/*
 * Checks the TDS helpers: financial-year quarters with their date ranges and due dates, the
 * register CSV export, deductor validation and the Form 16A PDF. TdsService labels a year with a
 * string such as "2026-27", while PartnerTdsService keys a year by its starting year as a short. A
 * day-by-day loop checks that QuarterOf and Range always agree. The PDF checks decode the bytes as
 * ASCII and look for text-show operators, so the expected strings carry PDF's backslash escaping
 * of parentheses.
 */
using System.Text;
using Alnotra.Core.Data.Billing;
using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Partners;

namespace Alnotra.Tests.Data;

public class TdsTests
{
    [Fact]
    public void Quarters_follow_the_april_financial_year()
    {
        // The year starts in April. February therefore falls in Q4 of the year that began the
        // April before, and the label names both years.
        Assert.Equal(("2025-26", (byte)4), TdsService.QuarterOf(new DateOnly(2026, 2, 10)));
        Assert.Equal(("2026-27", (byte)1), TdsService.QuarterOf(new DateOnly(2026, 4, 10)));
        Assert.Equal(("2026-27", (byte)3), TdsService.QuarterOf(new DateOnly(2026, 12, 31)));

        // March of the following calendar year is still Q4 of the year keyed 2026.
        Assert.Equal(((short)2026, (byte)4), PartnerTdsService.QuarterOf(new DateOnly(2027, 3, 15)));
        Assert.Equal(((short)2026, (byte)2), PartnerTdsService.QuarterOf(new DateOnly(2026, 9, 30)));
        Assert.Equal((new DateOnly(2027, 1, 1), new DateOnly(2027, 3, 31)), PartnerTdsService.Range(2026, 4));
        Assert.Equal((new DateOnly(2026, 7, 1), new DateOnly(2026, 9, 30)), PartnerTdsService.Range(2026, 2));
        // A return is due on the last day of the month after the quarter ends: Q1 ends in June and
        // is due 31 July, Q3 ends in December and is due 31 January. Q4 is the exception and is
        // due at the end of May.
        Assert.Equal(new DateOnly(2026, 7, 31), PartnerTdsService.DueOn(2026, 1));
        Assert.Equal(new DateOnly(2027, 1, 31), PartnerTdsService.DueOn(2026, 3));
        Assert.Equal(new DateOnly(2027, 5, 31), PartnerTdsService.DueOn(2026, 4));
        // Every day of a year lands in the quarter whose range holds it.
        for (var d = new DateOnly(2026, 4, 1); d < new DateOnly(2027, 4, 1); d = d.AddDays(1))
        {
            var (fy, q) = PartnerTdsService.QuarterOf(d);
            var (from, to) = PartnerTdsService.Range(fy, q);
            Assert.InRange(d, from, to);
        }
        // The label prints the second year as two digits, so a year starting in 2099 shows as
        // 2099-00.
        Assert.Equal("FY 2099-00 Q3", new PartnerTdsQuarter(2099, 3, 0m, 0m, null).Label);
    }

    [Fact]
    public void Register_csv_and_deductor_checks()
    {
        // The customer name starts with '=' and also holds a comma, so this one row exercises both
        // CSV guards.
        var row = new TdsRow(Guid.NewGuid(), Guid.NewGuid(), "INV-7", Guid.NewGuid(), "=Sharma, Traders", "ORG-1", null, "194J",
            10m, 1500m, new DateOnly(2026, 7, 4), "2026-27", 2, "CERT-9", null, null, 1000m, new DateTime(2026, 7, 31, 20, 0, 0, DateTimeKind.Utc));
        // The export is split on CRLF, so it must use that line ending. The header has 14 columns,
        // and the data row must match that count.
        var csv = TdsService.Csv(new TdsReport("2026-27", 2, [], [row])).Split("\r\n");
        Assert.Equal(14, csv[0].Split(',').Length);
        // The customer is guarded against formulas and quoted; the payment day is the IST date.
        Assert.Equal("2026-27,Q2,\"'=Sharma, Traders\",ORG-1,,INV-7,194J,10,1500.00,04-07-2026,CERT-9,,1000.00,01-08-2026", csv[1]);

        var report = new TdsReport("2026-27", null,
            [new TdsCustomerTotal(Guid.NewGuid(), "A", "A", "2026-27", 1, 2, 2000m, 500m, 1500m), new TdsCustomerTotal(Guid.NewGuid(), "B", "B", "2026-27", 1, 1, 300m, 300m, 0m)], [row]);
        // The report's totals sum the customer totals, not the rows. Deducted is 2000 + 300,
        // certified is 500 + 300, and awaiting is 1500 + 0.
        Assert.Equal((2300m, 800m, 1500m), (report.Deducted, report.CertificateReceived, report.Awaiting));

        Assert.True(TdsDeductor.IsTan("ABCD12345E"));
        // IsTan does not trim or upper-case its input, so lowercase letters or a leading space
        // both fail.
        Assert.False(TdsDeductor.IsTan("abcd12345e"));
        Assert.False(TdsDeductor.IsTan(" ABCD12345E"));
        var good = new TdsDeductor("ABCD12345E", "ABCDE1234F", "Alnotra Labs", "1 MG Road", "Bengaluru", "29", "560001",
            "", "", "Company", "R. Rao", "Director", "", "");
        Assert.Empty(good.Problems());
        // Values and From round-trip: rebuilding a deductor from its values gives an equal record.
        Assert.Equal(good, TdsDeductor.From(good.Values));
        var bad = good with { Tan = "ABC", StateCode = "7", Pin = "560 001", ResponsibleDesignation = " " };
        // The short TAN, the one-digit state code, the spaced PIN and the blank designation each
        // report their own problem.
        Assert.Equal(4, bad.Problems().Count);
        Assert.Contains(bad.Problems(), p => p.Contains("TAN", StringComparison.Ordinal));
    }

    [Fact]
    public void Form16A_prints_the_quarter_its_challans_and_the_notice()
    {
        var deductor = new TdsDeductor("ABCD12345E", "ABCDE1234F", "Alnotra Labs", "1 MG Road", "Bengaluru", "29", "560001",
            "", "", "Company", "R. Rao", "Director", "", "");
        var paid = new TdsDeductee(Guid.NewGuid(), Guid.NewGuid(), "Sharma", "P-7", "ABCPS1234K", true, 20000m, 1000m, 5m, new DateOnly(2026, 5, 10), null);
        var unpaid = paid with { Amount = 10000m, Tds = 500m, PaidOn = new DateOnly(2026, 6, 2) };
        var challan = new TdsChallan { BsrCode = "0510308", ChallanSerial = "00042", DepositedOn = new DateOnly(2026, 6, 7) };
        var f = new Form16A("16A/P-7/2026/Q1", deductor, paid.PartnerId, "Sharma (Traders)", "P-7", null!, 2026, 1,
            new DateOnly(2026, 4, 1), new DateOnly(2026, 6, 30), [(paid, challan), (unpaid, null!)], TracesIssued: false);
        // Amount and Tds sum every line, whether or not it has a challan: 20000 + 10000 and 1000 +
        // 500.
        Assert.Equal((30000m, 1500m), (f.Amount, f.Tds));

        var pdf = Encoding.ASCII.GetString(PartnerTdsService.Form16APdf(f));
        Assert.StartsWith("%PDF-1.4", pdf);
        Assert.Contains("(FORM 16A \\(FOR INFORMATION\\)) Tj", pdf);
        Assert.Contains("(Alnotra Labs - GSTIN TAN ABCD12345E) Tj", pdf);
        Assert.Contains("(Sharma \\(Traders\\) \\(P-7\\)) Tj", pdf);
        Assert.Contains("(GSTIN PAN not on file \\(PANNOTAVBL\\): TDS at the higher rate, s.206AA) Tj", pdf);
        // Each line's description wraps at 52 characters.
        Assert.Contains("(Paid 10 May 2026 - TDS 1,000.00 - challan BSR) Tj", pdf);
        Assert.Contains("(0510308, 07 Jun 2026, no. 00042) Tj", pdf);
        Assert.Contains("(Paid 02 Jun 2026 - TDS 500.00 - deposit not yet) Tj", pdf);
        Assert.Contains("(Tax deposited) Tj", pdf);
        // Only the line backed by a challan, 1,000.00, counts toward tax deposited.
        Assert.Contains("(1,000.00) Tj", pdf);
        // The amount in words uses the total TDS of 1500, not just the 1000 that was deposited.
        Assert.Contains("(Rupees One Thousand Five Hundred only) Tj", pdf);
        Assert.Contains("(Financial year 2026-27, quarter 1 \\(01 Apr 2026 to 30 Jun 2026\\) - deductor PAN ABCDE1234F) Tj", pdf);
        Assert.Contains("once issued.) Tj", pdf);
        // No " re" operator appears, so the layout draws no rectangles.
        Assert.DoesNotContain(" re\n", pdf);

        // With no lines and TracesIssued set, the form prints the no-deduction notice and a zero
        // amount in words.
        var empty = Encoding.ASCII.GetString(PartnerTdsService.Form16APdf(f with { Lines = [], TracesIssued = true }));
        Assert.Contains("(No tax was deducted from this partner in the) Tj", empty);
        Assert.Contains("(Rupees Zero only) Tj", empty);
    }
}
