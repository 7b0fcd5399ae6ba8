using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Plans;

/// <summary>A priced composite — one or more digital capabilities bundled
/// together at a discount, quoted for one billing cycle.</summary>
public sealed record BundleQuote(string Bundle, BillingCycle Cycle,
    decimal DiscountPercent, IReadOnlyList<BundleQuoteLine> Lines)
{
    /// <summary>Net total — the sum of the bundled lines' prices, a line
    /// without a price counting as zero.</summary>
    public decimal Total => Lines.Sum(l => l.Price ?? 0);

    /// <summary>GST at 18% on the net total, rounded to two decimals with
    /// midpoints away from zero.</summary>
    public decimal Gst => Math.Round(Total * SubscriptionService.GstRate, 2, MidpointRounding.AwayFromZero);
}

/// <summary>The result of subscribing to a bundle — one Workspace entry per
/// digital capability the bundle enrolled, saying whether its subscription
/// is new.</summary>
public sealed record BundleSubscribeResult(Guid BundleSubscriptionId,
    IReadOnlyList<(Guid SubscriptionId, string Capability, bool IsNew)> Workspaces);
