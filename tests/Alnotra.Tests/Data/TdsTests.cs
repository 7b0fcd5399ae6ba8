using Alnotra.Core.Data.Billing;
using Alnotra.Core.Data.Partners;

namespace Alnotra.Tests.Data;

public class TdsTests
{
    [Fact]
    public void Quarters_follow_the_april_financial_year()
    {
        Assert.Equal(("2025-26", (byte)4), TdsService.QuarterOf(new DateOnly(2026, 2, 10)));
        Assert.Equal(("2026-27", (byte)1), TdsService.QuarterOf(new DateOnly(2026, 4, 10)));
        Assert.Equal(("2026-27", (byte)3), TdsService.QuarterOf(new DateOnly(2026, 12, 31)));

        Assert.Equal(((short)2026, (byte)4), PartnerTdsService.QuarterOf(new DateOnly(2027, 3, 15)));
        Assert.Equal(((short)2026, (byte)2), PartnerTdsService.QuarterOf(new DateOnly(2026, 9, 30)));
        Assert.Equal((new DateOnly(2027, 1, 1), new DateOnly(2027, 3, 31)), PartnerTdsService.Range(2026, 4));
        Assert.Equal((new DateOnly(2026, 7, 1), new DateOnly(2026, 9, 30)), PartnerTdsService.Range(2026, 2));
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
        Assert.Equal("FY 2099-00 Q3", new PartnerTdsQuarter(2099, 3, 0m, 0m, null).Label);
    }

    [Fact]
    public void Register_csv_and_deductor_checks()
    {
        var row = new TdsRow(Guid.NewGuid(), Guid.NewGuid(), "INV-7", Guid.NewGuid(), "=Sharma, Traders", "ORG-1", null, "194J",
            10m, 1500m, new DateOnly(2026, 7, 4), "2026-27", 2, "CERT-9", null, null, 1000m, new DateTime(2026, 7, 31, 20, 0, 0, DateTimeKind.Utc));
        var csv = TdsService.Csv(new TdsReport("2026-27", 2, [], [row])).Split("\r\n");
        Assert.Equal(14, csv[0].Split(',').Length);
        // The customer is guarded against formulas and quoted; the payment day is the IST date.
        Assert.Equal("2026-27,Q2,\"'=Sharma, Traders\",ORG-1,,INV-7,194J,10,1500.00,04-07-2026,CERT-9,,1000.00,01-08-2026", csv[1]);

        var report = new TdsReport("2026-27", null,
            [new TdsCustomerTotal(Guid.NewGuid(), "A", "A", "2026-27", 1, 2, 2000m, 500m, 1500m), new TdsCustomerTotal(Guid.NewGuid(), "B", "B", "2026-27", 1, 1, 300m, 300m, 0m)], [row]);
        Assert.Equal((2300m, 800m, 1500m), (report.Deducted, report.CertificateReceived, report.Awaiting));

        Assert.True(TdsDeductor.IsTan("ABCD12345E"));
        Assert.False(TdsDeductor.IsTan("abcd12345e"));
        Assert.False(TdsDeductor.IsTan(" ABCD12345E"));
        var good = new TdsDeductor("ABCD12345E", "ABCDE1234F", "Alnotra Labs", "1 MG Road", "Bengaluru", "29", "560001",
            "", "", "Company", "R. Rao", "Director", "", "");
        Assert.Empty(good.Problems());
        Assert.Equal(good, TdsDeductor.From(good.Values));
        var bad = good with { Tan = "ABC", StateCode = "7", Pin = "560 001", ResponsibleDesignation = " " };
        Assert.Equal(4, bad.Problems().Count);
        Assert.Contains(bad.Problems(), p => p.Contains("TAN", StringComparison.Ordinal));
    }
}
