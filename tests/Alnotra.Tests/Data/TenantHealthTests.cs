/*
 * Checks TenantHealthService's scoring. It covers four part scores (activity, payment, tickets and
 * usage), their weighted combination into one score with a band, and the account-state rule that
 * picks the worst condition along with a reason. A fixed Now keeps every age threshold the same
 * from run to run.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Ops;

namespace Alnotra.Tests.Data;

public class TenantHealthTests
{
    private static readonly DateTime Now = new(2026, 6, 10, 12, 0, 0, DateTimeKind.Utc);

    [Fact]
    public void Parts_score_combine_and_band()
    {
        // The activity score steps down with age: within 7 days it is 100, just past 7 days 80, up
        // to 30 days 50, and up to 60 days 20. Beyond 60 days, or with no activity, it is 0, and a
        // future time counts as fresh.
        Assert.Equal([100, 80, 50, 20, 0, 0, 100],
            new DateTime?[] { Now.AddDays(-7), Now.AddDays(-7.5), Now.AddDays(-30), Now.AddDays(-60), Now.AddDays(-61), null, Now.AddDays(1) }
                .Select(d => TenantHealthService.ActivityScore(d, Now)));
        // Trial tenants score low, 25 when clean and 10 with overdue invoices, and a suspended
        // tenant scores 0.
        Assert.Equal(25, TenantHealthService.PaymentScore(TenantStatus.Trial, 0, 0));
        Assert.Equal(10, TenantHealthService.PaymentScore(TenantStatus.Trial, 2, 40));
        Assert.Equal(0, TenantHealthService.PaymentScore(TenantStatus.Suspended, 0, 0));
        // For an active tenant the score falls with overdue count and age. One invoice 7 days old
        // gives 70, one 30 days old gives 40, and three with the oldest 31 days gives 10.
        Assert.Equal([100, 70, 40, 10], new[] { (0, 0), (1, 7), (1, 30), (3, 31) }.Select(x => TenantHealthService.PaymentScore(TenantStatus.Active, x.Item1, x.Item2)));
        Assert.Equal([100, 80, 60, 50, 0], new[] { (0, 0), (2, 0), (2, 1), (5, 0), (6, 1) }.Select(x => TenantHealthService.TicketScore(x.Item1, x.Item2)));
        // With zero usage the score is 20 when the flag is true and a neutral 50 when it is false.
        Assert.Equal([100, 20, 50], new[] { (5m, true), (0m, true), (0m, false) }.Select(x => TenantHealthService.UsageScore(x.Item1, x.Item2)));

        var parts = new HealthParts(100, "", 40, "", 80, "", 20, "");
        var w = new HealthWeights(2, 1, 1, 0, AtRiskBelow: 70, CriticalBelow: 40);
        // This is a weighted mean: (2×100 + 1×40 + 1×80 + 0×20) / 4 = 80, so a part weighted zero
        // drops out.
        Assert.Equal(80, TenantHealthService.Combine(parts, w));
        // All-zero weights fall back to equal weighting: (100 + 40 + 80 + 20) / 4 = 60.
        Assert.Equal(60, TenantHealthService.Combine(parts, new HealthWeights(0, 0, 0, 0, 70, 40)));
        // (100 + 100 + 50 + 0) / 4 = 62.5 becomes 63, so a half is not rounded down to the even
        // number.
        Assert.Equal(63, TenantHealthService.Combine(new HealthParts(100, "", 100, "", 50, "", 0, ""), new HealthWeights(0, 0, 0, 0, 70, 40)));
        // The thresholds are strict "below" checks. A score equal to AtRiskBelow is Healthy, and a
        // score equal to CriticalBelow is AtRisk.
        Assert.Equal(TenantHealthBand.Healthy, TenantHealthService.Band(70, w));
        Assert.Equal(TenantHealthBand.AtRisk, TenantHealthService.Band(69, w));
        Assert.Equal(TenantHealthBand.AtRisk, TenantHealthService.Band(40, w));
        Assert.Equal(TenantHealthBand.Critical, TenantHealthService.Band(39, w));
    }

    [Fact]
    public void Account_state_worst_condition_wins()
    {
        (TenantHealthState, string) S(TenantStatus s, int overdue = 0, DateTime? last = null, bool tracks = true)
            => TenantHealthService.State(s, overdue, new DateOnly(2026, 5, 1), tracks, last, 12.5m, Now, dormantDays: 30, atRiskDays: 14);

        // Suspension outranks overdue invoices.
        Assert.Equal(TenantHealthState.Lapsed, S(TenantStatus.Suspended, overdue: 3).Item1);
        Assert.Equal((TenantHealthState.Overdue, "2 overdue invoice(s), oldest due 01 May 2026."), S(TenantStatus.Active, overdue: 2, last: Now));
        // An active tenant with no recorded activity at all counts as dormant.
        Assert.Equal(TenantHealthState.Dormant, S(TenantStatus.Active).Item1);
        // Exactly 30 days already counts as dormant, so the dormant window includes its edge.
        Assert.Equal(TenantHealthState.Dormant, S(TenantStatus.Trial, last: Now.AddDays(-30)).Item1);
        // Just under 15 days is past the 14-day window, so the tenant is at risk.
        Assert.Equal(TenantHealthState.AtRisk, S(TenantStatus.Active, last: Now.AddDays(-14.9)).Item1);
        Assert.Equal((TenantHealthState.Healthy, "12.5 in business activity over the last 30 days."), S(TenantStatus.Active, last: Now.AddDays(-1)));
        // When activity isn't tracked, missing activity does not make the tenant dormant.
        Assert.Equal(TenantHealthState.Healthy, S(TenantStatus.Active, tracks: false).Item1);
        Assert.Equal(TenantHealthState.Healthy, S(TenantStatus.Provisioning).Item1);

        // Details returns string values from DetailsJson and leaves out a numeric value.
        Assert.Equal("ok", TenantHealthService.Details(new TenantHealthScore { DetailsJson = """{"why":"ok"}""" })["why"]);
        Assert.Empty(TenantHealthService.Details(new TenantHealthScore { DetailsJson = """{"n":1}""" }));
    }
}
