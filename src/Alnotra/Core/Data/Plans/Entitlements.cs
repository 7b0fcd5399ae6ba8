/*
 * Holds a tenant's computed entitlement snapshot as one immutable record: tenant, plan and
 * subscription state, features, flags and billing figures, with a lookup for a single feature by
 * code.
 */
using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Plans;

public sealed record Entitlements(
    Guid TenantId,
    string? ProductCode,
    TenantStatus TenantStatus,
    string? PlanCode,
    string? PlanName,
    SubscriptionStatus? SubscriptionStatus,
    bool Unrestricted,
    int PeriodKey,
    IReadOnlyList<FeatureEntitlement> Features,
    IReadOnlyList<FlagState> Flags,
    DateTime ComputedAtUtc,
    DateTime? TrialEndsAtUtc = null,
    DateOnly? PeriodEnd = null,
    bool CancelAtPeriodEnd = false,
    bool ReadOnly = false,
    string? ReadOnlyReason = null,
    int? ApiRateLimitPerMinute = null,
    IReadOnlyList<ModuleState>? Modules = null,
    int? Quantity = null,
    int? PlanVersion = null,
    decimal AmountOwing = 0,
    DateOnly? OldestDueOn = null,
    DateOnly? BlockOn = null)
{
    /// <summary>
    /// Compares codes ordinally and ignoring case, and returns the first match in list order, so
    /// among codes differing only in case the earlier entry wins; yields null when nothing matches
    /// or Features is empty.
    /// </summary>
    public FeatureEntitlement? Feature(string code) =>
        Features.FirstOrDefault(f => string.Equals(f.Code, code, StringComparison.OrdinalIgnoreCase));
}
