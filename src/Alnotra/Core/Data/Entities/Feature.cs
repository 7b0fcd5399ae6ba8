using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// One natural pricing unit per product. Subscriptions bind to a feature (not a
/// user/company count), and plans publish per-feature pricing. Capacity-category
/// features (<see cref="FeatureType.Users"/> etc.) become tenant HARD LIMITS —
/// accounting refuses writes past limit × per-unit-quantity.
/// </summary>
public class Feature
{
    public int Id { get; set; }
    public short ProductId { get; set; }
    public string Code { get; set; } = null!;
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    /// <summary>
    /// Capacity types become hard limits. With a limit of 10 and a per-unit quantity of 5, writes
    /// past 50 are refused.
    /// </summary>
    public FeatureType FeatureType { get; set; }
    public string? Unit { get; set; }
    public string? Category { get; set; }
    /// <summary>
    /// This flag and IsActive both default to false, so a new feature stays hidden and inactive
    /// until they are set.
    /// </summary>
    public bool IsVisibleOnPricing { get; set; }
    public short SortOrder { get; set; }
    public bool IsActive { get; set; }
    /// <summary>
    /// True when resolving a SubscriptionQuantity (or a PlanFeature add-on) against
    /// this feature implies MODULE entitlements rather than — or as well as — a
    /// hard limit; the mapping is ModuleRegistry.AddOnBundles. Main path: set
    /// through PUT /plans/{id}/bundles, which persists both
    /// feature columns and applies live; AddOnBundles stays as the deploy-time seed.
    /// </summary>
    public int? ModuleId { get; set; }
    /// <summary>
    /// How long ModuleId stays live once this feature's limit stops resolving —
    /// plan downgrade from Advanced Plus, RenewalGrace end, end-of-term give-back.
    /// Null = immediate cut (historical behaviour); set = the
    /// ExpiryEnforcementService sweep cuts the tenant after the window and fires
    /// a recoverable PRODUCT_UNAVAILABLE rather than a silent application failure.
    /// </summary>
    public short? GraceDays { get; set; }
    public bool ResetsMonthly { get; set; }
    /// <summary>
    /// Set by the DUNNING
    /// suspension job and cleared ONLY by payment receipt (HandlePaymentReceiptCommand).
    /// This is the hold that keeps a non-renewing tenant's lapse
    /// recorded as VOLUNTARY after the push-to-date consent is refused, instead
    /// of silently converting to involuntary. Booleans are
    /// default-unset in the plan-builder repos, so a set-once flag needs no
    /// builder change.
    /// </summary>
    public bool RolloutHeld { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy{ get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[]? RowVer { get; set; }
}
