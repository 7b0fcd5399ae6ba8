using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Plans;

/// <summary>
/// Every tenant's resolved entitlement state, so a product service can cache the
/// whole set locally and answer gate checks without a round trip per check.
/// </summary>
public sealed class EntitlementFeed
{
    /// <summary>Hard ceiling on feed items per page.</summary>
    public const int MaxTake = 200;
}

/// <summary>One tenant's full resolved entitlement state within a feed page.</summary>
public sealed record EntitlementFeedItem(
    Guid TenantId,
    TenantStatus TenantStatus,
    bool ReadOnly,
    string? ReadOnlyReason,
    bool Unrestricted,
    string PlanCode,
    IReadOnlyList<FeatureEntitlement> Features,
    IReadOnlyList<FlagState> Flags,
    DateTime ComputedAtUtc);

/// <summary>
/// One page of the entitlement feed. <c>Complete</c> tells whether the feed was
/// fully drained; <c>NextAfter</c> is the tenant to continue after on the next page.
/// </summary>
public sealed record EntitlementFeedPage(
    string Product,
    string? Feature,
    DateTime? ChangedSinceUtc,
    bool Complete,
    IReadOnlyList<EntitlementFeedItem> Items,
    Guid? NextAfter,
    DateTime AsOfUtc);
