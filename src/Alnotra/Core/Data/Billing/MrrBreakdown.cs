/*
 * Splits a subscription's recurring revenue into plan, discounts and add-ons.
 */
namespace Alnotra.Core.Data.Billing;

public sealed record MrrBreakdown(
    Guid SubscriptionId,
    Guid TenantId,
    int PlanId,
    decimal Plan,
    decimal Discounts,
    decimal AddOns)
{
    /// <summary>
    /// Discounts never take the plan below zero, but add-ons are always added: Plan 10, Discounts
    /// 15, AddOns 5 gives 0 + 5 = 5.
    /// </summary>
    public decimal Total => Math.Max(decimal.Zero, Plan - Discounts) + AddOns;
}
