/*
 * Checks the billing-period arithmetic in SubscriptionService and the feature-flag rules in
 * EntitlementService through static calls only, with no database and no live clock. The period
 * checks pin how an anchor day is clamped to each month's length and how later starts and period
 * ends are worked out from it. The flag checks pin the monthly period key, the 0 to 99 bucket each
 * tenant gets for a flag, and how Evaluate combines a flag's mode, its rollout percent and its
 * boolean argument.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Plans;

namespace Alnotra.Tests.Data;

public class SubscriptionAndEntitlementTests
{
    [Fact]
    public void Periods_step_on_the_anchor_day_without_drifting()
    {
        // OnAnchor clamps the anchor into the month. Day 31 in a 30-day month gives the 30th, in a
        // leap February it gives the 29th, and 0 is raised to the 1st.
        Assert.Equal(new DateOnly(2026, 4, 30), SubscriptionService.OnAnchor(2026, 4, 31));
        Assert.Equal(new DateOnly(2028, 2, 29), SubscriptionService.OnAnchor(2028, 2, 31));
        Assert.Equal(new DateOnly(2026, 4, 1), SubscriptionService.OnAnchor(2026, 4, 0));

        // Anchor 31, monthly: Jan 31 → Feb 28 → Mar 31, never settling on the 28th.
        var p = new DateOnly(2026, 1, 31);
        var starts = new List<DateOnly>();
        // The assignment inside Add feeds each start back in as the next input, while the anchor
        // passed stays 31. A short month's clamped day therefore never becomes the new anchor.
        for (int i = 0; i < 3; i++) starts.Add(p = SubscriptionService.NextStart(p, 31, BillingCycle.Monthly));
        Assert.Equal([new DateOnly(2026, 2, 28), new DateOnly(2026, 3, 31), new DateOnly(2026, 4, 30)], starts);

        // PeriodEnd is the day before the next anchor-day start. A quarter from the 10th ends on
        // the 9th three months later, even across a year boundary.
        Assert.Equal(new DateOnly(2027, 3, 9), SubscriptionService.PeriodEnd(new DateOnly(2026, 12, 10), 10, BillingCycle.Quarterly));
        Assert.Equal(new DateOnly(2027, 1, 14), SubscriptionService.PeriodEnd(new DateOnly(2026, 1, 15), 15, BillingCycle.Annual));
        Assert.Equal(new DateOnly(2026, 12, 31), SubscriptionService.PeriodEnd(new DateOnly(2026, 7, 1), 1, BillingCycle.HalfYearly));
        // OneTime still yields a one-month period end, even though IsCycle reports it as not a
        // cycle.
        Assert.Equal(new DateOnly(2026, 2, 9), SubscriptionService.PeriodEnd(new DateOnly(2026, 1, 10), 10, BillingCycle.OneTime));
        Assert.True(SubscriptionService.IsCycle(BillingCycle.Quarterly));
        Assert.False(SubscriptionService.IsCycle(BillingCycle.OneTime));
        // The cast raw value 2 must also be reported as not a cycle.
        Assert.False(SubscriptionService.IsCycle((BillingCycle)2));
    }

    [Fact]
    public void Flags_roll_out_by_stable_buckets()
    {
        // IST month: 31 Mar 19:00 UTC is already April in India.
        Assert.Equal(202604, EntitlementService.PeriodKey(new DateTime(2026, 3, 31, 19, 0, 0, DateTimeKind.Utc)));
        // An hour earlier the key is still the March one, which pins the month change to between
        // 18:00 and 19:00 UTC.
        Assert.Equal(202603, EntitlementService.PeriodKey(new DateTime(2026, 3, 31, 18, 0, 0, DateTimeKind.Utc)));

        // These 2000 ids differ only in their first field, which gives a fixed, repeatable set for
        // the distribution checks.
        var tenants = Enumerable.Range(0, 2000).Select(i => new Guid(i, 7, 7, new byte[8])).ToList();
        var buckets = tenants.Select(t => EntitlementService.Bucket("new.checkout", t)).ToList();
        Assert.All(buckets, b => Assert.InRange(b, 0, 99));
        // Bucket ignores the case of the flag key.
        Assert.Equal(buckets, tenants.Select(t => EntitlementService.Bucket("NEW.Checkout", t)));
        // About a quarter of the tenants, 400 to 600 of 2000, fall below 25, so the buckets spread
        // close to evenly.
        Assert.InRange(buckets.Count(b => b < 25), 400, 600);
        // The flag key takes part in the bucket, so two flags split the same tenants differently.
        Assert.NotEqual(buckets, tenants.Select(t => EntitlementService.Bucket("other.flag", t)));

        var flag = new FeatureFlag { FlagKey = "new.checkout", Mode = FlagMode.Percentage, RolloutPercent = 25 };
        var on25 = tenants.Where(t => EntitlementService.Evaluate(flag, t, false)).ToHashSet();
        flag.RolloutPercent = 50;
        var on50 = tenants.Where(t => EntitlementService.Evaluate(flag, t, false)).ToHashSet();
        Assert.Subset(on50, on25);               // raising the rollout only adds tenants
        // With no percent set, Percentage mode is on for nobody, even when the boolean argument is
        // true.
        flag.RolloutPercent = null;
        Assert.DoesNotContain(tenants, t => EntitlementService.Evaluate(flag, t, true));

        var t0 = tenants[0];
        Assert.False(EntitlementService.Evaluate(new FeatureFlag { FlagKey = "f", Mode = FlagMode.Off }, t0, true));
        Assert.True(EntitlementService.Evaluate(new FeatureFlag { FlagKey = "f", Mode = FlagMode.OnForAll }, t0, false));
        // SelectedTenants follows the boolean argument alone, while Off and OnForAll ignore it.
        Assert.True(EntitlementService.Evaluate(new FeatureFlag { FlagKey = "f", Mode = FlagMode.SelectedTenants }, t0, true));
        Assert.False(EntitlementService.Evaluate(new FeatureFlag { FlagKey = "f", Mode = FlagMode.SelectedTenants }, t0, false));
    }
}
