using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

/// <summary>
/// A priceable per-unit extra's definition — one sellable <b>SKU</b>
/// (<c>ProductType</c> row), which owns its own wrapper <c>Feature</c> (see
/// <see cref="FeatureId"/> and <see cref="QuantityPerUnit"/>).
/// </summary>
/// <param name="Id">The <c>ProductType</c> row's own id — everything below is on that row.</param>
/// <param name="Code">Stored as <c>ProductType.Code</c>, for a direct add-on a
/// known product key.</param>
/// <param name="Name">Display name.</param>
/// <param name="Description">Long description.</param>
/// <param name="Category">Optional grouping.</param>
/// <param name="FeatureId">The wrapper feature's id.</param>
/// <param name="FeatureCode">The wrapper feature's code.</param>
/// <param name="FeatureName">The wrapper feature's display name.</param>
/// <param name="QuantityPerUnit">Thresholded per-unit multiple.</param>
/// <param name="Price">The SKU's own live INR price.</param>
/// <param name="Cycle">Renewal interval.</param>
/// <param name="PerUnitLabel">How a unit is counted.</param>
/// <param name="MaxQuantity">Per-workspace unit cap; null when unlimited.</param>
/// <param name="SortOrder">Display order.</param>
/// <param name="IsActive">Whether the row is live.</param>
/// <param name="IsVisibleOnPricing">Whether Pricing shows it as an entitlement.</param>
/// <param name="RequiresApproval">Whether the SKU's purchase shows up as
/// <c>Pending</c> in the approval queue rather than flipping the workspace's
/// access as soon as it's made.</param>
/// <param name="Workspaces">Count of workspaces holding a visible-and-enabled purchase of
/// this SKU — display only.</param>
/// <param name="SetupFee">The SKU's own current price's setup fee — an
/// inactive add-on's form hydration reads it here to round-trip its value
/// into the edit form rather than silently blanking on save.</param>
/// <param name="OwnTerm">Whether the add-on is billed on its own timeline rather than its plan's.</param>
/// <param name="AllowedPlanCodes">Comma-separated plan codes the add-on is offered on; null for every plan.</param>
public sealed record AddOnRow(
    int Id,
    string Code,
    string Name,
    string? Description,
    string? Category,
    int FeatureId,
    string FeatureCode,
    string FeatureName,
    int QuantityPerUnit,
    decimal? Price,
    BillingCycle Cycle,
    string? PerUnitLabel,
    int? MaxQuantity,
    short SortOrder,
    bool IsActive,
    bool IsVisibleOnPricing,
    bool RequiresApproval,
    int Workspaces,
    decimal? SetupFee = null,
    bool OwnTerm = false,
    string? AllowedPlanCodes = null);
