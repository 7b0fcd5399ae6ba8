using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Plans;

/// <summary>The browser-side subscription operations on HQ — a gateway family.
/// <see cref="ChangeQuantityAsync"/> changes a tenant's seat count; <see cref="PeriodBreakdownAsync"/>
/// itemises a subscription's NEXT period for the review UI.</summary>
public sealed class SubscriptionService(IOpsGateway gw)
{
    /// <summary>
    /// Arguments go to the gateway positionally, in this order, as a write call.
    /// </summary>
    public Task<Result<SubscriptionQuote>> ChangeQuantityAsync(
        Guid tenantId, int quantity, Guid? changedBy, string? note,
        bool immediate = false, CancellationToken ct = default) =>
        gw.CallAsync<Result<SubscriptionQuote>>("SubscriptionService.ChangeQuantityAsync", true,
            new object?[] { tenantId, quantity, note, immediate }, ct);

    /// <summary>
    /// This is sent as a read-only call.
    /// </summary>
    public Task<PriceBreakdown> PeriodBreakdownAsync(Subscription sub, CancellationToken ct = default) =>
        gw.CallAsync<PriceBreakdown>("SubscriptionService.PeriodBreakdownAsync", false, new object[] { sub }, ct);

    /// <summary>GST rate the contract charges — India GST 18% on the platform fee.</summary>
    public const decimal GstRate = 0.18m;

    /// <summary>The period-anchor day in a given month: the anchor day
    /// clamped to the month's length — the 29th doesn't exist in February.</summary>
    public static DateOnly OnAnchor(int year, int month, int anchorDay)
    {
        var lastDay = DateTime.DaysInMonth(year, month);
        // Days clamp into 1..month length, so anchor 31 in April gives the 30th and anchor 0 gives
        // the 1st.
        return new DateOnly(year, month, Math.Min(Math.Max(anchorDay, 1), lastDay));
    }

    /// <summary>Where the period starting <paramref name="start"/> may NEXT start, given cycle length
    /// M (1/3/6/12): the first anchored date at least M months after it.</summary>
    public static DateOnly NextStart(DateOnly start, int anchorDay, BillingCycle cycle)
    {
        // The cycle's enum value is its month count, and anything below one is treated as a single
        // month.
        var m = Math.Max((int)cycle, 1);
        // Stepping from the 1st keeps AddMonths from clamping the day, so the anchor cannot drift.
        // With anchor 31 monthly, Jan 31 gives Feb 28 and then Mar 31, not Mar 28.
        var after = new DateOnly(start.Year, start.Month, 1).AddMonths(m); // first of the month M later
        return OnAnchor(after.Year, after.Month, anchorDay);
    }

    /// <summary>The period's last day: the day before its window's next start — inclusive bounds,
    /// so a quarter from the 10th is Dec 10 – Mar 9.</summary>
    public static DateOnly PeriodEnd(DateOnly start, int anchorDay, BillingCycle cycle) =>
        NextStart(start, anchorDay, cycle).AddDays(-1);

    /// <summary>Only the four cycles are shapes — the stored TINYINT is always one
    /// of these, never an arbitrary month count.</summary>
    public static bool IsCycle(BillingCycle c) => c is BillingCycle.Monthly or BillingCycle.Quarterly
        or BillingCycle.HalfYearly or BillingCycle.Annual;
}
