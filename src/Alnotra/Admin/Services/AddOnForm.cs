using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

/// <summary>
/// The editable fields of a priceable per-unit extra — its own sellable
/// <b>SKU</b>, which in this vertical owns its wrapper feature too (see
/// <see cref="AddOnRow.FeatureId"/> on the row side). <see cref="Price"/>,
/// <see cref="Cycle"/>, and <see cref="SetupFee"/> live here because this one
/// form serves both a direct add-on (which <b>has</b> its own price row) and a
/// feature add-on, so the price fields have to ride along on the same payload.
/// </summary>
public sealed class AddOnForm
{
    /// <summary>Maps to the SKU's <c>ProductKey</c> — stored as <c>ProductType.Code</c>;
    /// for a direct add-on a known product key.</summary>
    public string Code { get; set; } = null!;

    /// <summary>Display name.</summary>
    public string Name { get; set; } = null!;

    /// <summary>Long description.</summary>
    public string? Description { get; set; }

    /// <summary>Optional grouping.</summary>
    public string? Category { get; set; }

    /// <summary>Catalog feature backing the entitlement.</summary>
    public int FeatureId { get; set; }

    /// <summary>
    /// This SKU's own INR price. Required for a feature add-on only when
    /// <see cref="FeatureId"/>'s own <c>ProductTypeFeature</c> has no price of
    /// its own either (the create endpoint checks); for a direct add-on, always
    /// required.
    /// </summary>
    public decimal? Price { get; set; }

    /// <summary>Renewal interval.</summary>
    public BillingCycle Cycle { get; set; } = BillingCycle.Monthly;

    /// <summary>
    /// How many units of the feature one purchase of this add-on grants.
    /// Silently clamped to 1 for a non-countable feature.
    /// </summary>
    public int QuantityPerUnit { get; set; } = 1;

    /// <summary>Singular display unit, e.g. "user".</summary>
    public string? PerUnitLabel { get; set; }

    /// <summary>Per-workspace unit cap; null/0 for unlimited.</summary>
    public int? MaxQuantity { get; set; }

    /// <summary>Display order.</summary>
    public short SortOrder { get; set; }

    /// <summary>Whether the row is live; inactive ones are hidden and not purchasable.</summary>
    public bool IsActive { get; set; }

    /// <summary>Whether Pricing shows it as an entitlement.</summary>
    public bool IsVisibleOnPricing { get; set; }

    /// <summary>
    /// Whether a workspace's purchase of this SKU waits for an operator to
    /// approve it in Requests, rather than flipping the workspace's access to
    /// the wrapping feature immediately. Per-SKU, not per-feature — the same
    /// feature can be offered both ways at different SKUs.
    /// </summary>
    public bool RequiresApproval { get; set; }

    /// <summary>
    /// One-time setup fee on this SKU's price.
    /// </summary>
    public decimal? SetupFee { get; set; }

    /// <summary>
    /// True when this add-on is always billed on its own timeline rather than riding along with
    /// its attached plan. Stored on the add-on row; the subscription snapshot copies it when the
    /// add-on line is attached to a plan subscription. The add-on's own activate/switch changes
    /// its own term rather than the plan's. False keeps the ride-along behaviour where the plan
    /// owns the term.
    /// </summary>
    public bool OwnTerm { get; set; }

    /// <summary>
    /// Plan codes this add-on is available on, as a comma-separated string. Null or empty means
    /// the add-on is available on every plan — the common case today. An add-on "does not
    /// exist" on a plan not named here: not offered in the plan's wizard step and not
    /// purchasable, rather than merely hidden. Multi-plan today, single-valued in practice.
    /// </summary>
    public string? AllowedPlanCodes { get; set; }
}
