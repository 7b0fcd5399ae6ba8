
using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Tenancy;

/// <summary>
/// One tenant's row in a product retirement report — its current plan and
/// subscription status, the plan it would move to, and the credit due.
/// </summary>
public sealed record RetirementRow(
    Guid TenantId, string Workspace, Guid OrganisationId, Guid? SubscriptionId,
    string Plan, SubscriptionStatus? Status,
    int? TargetPlanId, string? TargetPlan, string? TargetProduct, decimal Credit);
