using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Plans;

namespace Alnotra.Admin.Services;

/// <summary>Plan-subscription view row (UI/contract milieu).</summary>
public sealed record PlanSubscriptionRow(
    Guid Id,
    int PlanId,
    string PlanCode,
    string PlanName,
    SubscriptionStatus Status,
    BillingCycle Cycle,
    DateOnly PeriodStart,
    DateOnly PeriodEnd,
    DateOnly? TrialEndsOn,
    bool IsCurrent,
    DateTime CreatedAtUtc,
    bool AutoRenew = true,
    bool CancelAtPeriodEnd = false,
    string? PendingPlan = null,
    BillingCycle? PendingCycle = null,
    string? CancelReason = null);

/// <summary>Tenant view-of-truth (план + история + резолв) (UI/contract milieu).</summary>
public sealed record TenantPlanView(
    Guid TenantId,
    short ProductId,
    PlanSubscriptionRow? Current,
    IReadOnlyList<PlanSubscriptionRow> History,
    IReadOnlyList<(int Id, string Code, string Name)> Plans,
    IReadOnlyList<FeatureRow> Features,
    IReadOnlyList<TenantOverrideRow> Overrides,
    Entitlements Entitlements,
    IReadOnlyList<ChangeRow> Changes);

/// <summary>Change-log row (UI/contract milieu).</summary>
public sealed record ChangeRow(
    SubscriptionChangeType Type,
    string? FromPlan,
    string? ToPlan,
    DateOnly EffectiveOn,
    decimal? Proration,
    string Note,
    DateTime AtUtc);
