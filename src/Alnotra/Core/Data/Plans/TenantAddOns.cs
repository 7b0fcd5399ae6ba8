using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Plans;

/// <summary>
/// One add-on package as it appears inside a tenant's subscription bundle panel.
/// </summary>
/// <param name="AddOnId">The AddOnPackage id — what the add-on buttons POST.</param>
/// <param name="IncludedInPlan">In the plan bundle already — bought separately it tops up the base rather than stacking.</param>
/// <param name="Module">Product module gate copied from the package. null = the whole product.</param>
/// <param name="Kind">Kind copied from the package.</param>
/// <param name="TargetProduct">Cross-product corporate pack copied from the package. null = own product.</param>
public sealed record TenantAddOnRow(
    int AddOnId,
    string Code,
    string Name,
    string? Description,
    string? Category,
    string? PerUnitLabel,
    decimal? Price,
    BillingCycle Cycle,
    int QuantityPerUnit,
    string FeatureCode,
    string? FeatureName,
    FeatureType FeatureType,
    string Unit,
    int? MaxQuantity,
    bool RequiresApproval,
    bool IsActive,
    bool IsVisibleOnPricing,
    int Quantity,
    int? PendingQuantity,
    DateOnly? PendingFrom,
    bool IncludedInPlan,
    string? PlanIncludes,
    Guid? RequestId,
    int? RequestedQuantity,
    string? Module = null,
    AddOnKind Kind = AddOnKind.Feature,
    string? TargetProduct = null)
{
    /// <summary>
    /// A purchasable row — active and priced, and not a limit the plan bundle already includes.
    /// </summary>
    public bool Purchasable => IsActive && Price.HasValue && !(IncludedInPlan && FeatureType == FeatureType.Limit);
}

/// <summary>
/// Everything the tenant portal needs to draw the "manage my plan" panel — the live
/// subscription headline plus one <see cref="TenantAddOnRow"/> per add-on package.
/// </summary>
/// <param name="Cycle">Display only. Each add-on's own <see cref="TenantAddOnRow.Cycle"/> is what buys it — a plan can be monthly and carry an annual platform fee.</param>
/// <param name="PeriodEnd">The subscription's live end.</param>
public sealed record TenantAddOns(
    Guid TenantId,
    short ProductId,
    Guid? SubscriptionId,
    string? PlanName,
    SubscriptionStatus? Status,
    BillingCycle? Cycle,
    DateOnly? PeriodEnd,
    IReadOnlyList<TenantAddOnRow> AddOns);
