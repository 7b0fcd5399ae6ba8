/*
 * Immutable, flat row for one plan change request: its tenant, workspace, product and
 * organisation, the source and target plans, the stated reason, retention offer outcome and limit
 * excesses, then status and audit details.
 */
namespace Alnotra.Core.Data.Plans;

using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;

/// <summary>
/// RequestedAtUtc is a non-nullable DateTime, so it always holds a value, while the resolution
/// fields and OffboardingId are nullable and may be empty.
/// </summary>
public sealed record PlanChangeRow(
    Guid Id,
    Guid TenantId,
    string Workspace,
    string? Slug,
    string Product,
    Guid OrganisationId,
    string OrganisationCode,
    PlanChangeKind Kind,
    string FromPlan,
    string ToPlan,
    BillingCycle? Cycle,
    string ReasonCode,
    string? ReasonDetail,
    string? Competitor,
    bool OfferShown,
    bool OfferDeclined,
    IReadOnlyList<LimitExcess> Excess,
    PlanChangeStatus Status,
    DateTime RequestedAtUtc,
    string? RequestedByName,
    DateTime? ResolvedAtUtc,
    string? ResolvedByName,
    string? ResolutionNote,
    Guid? OffboardingId);
