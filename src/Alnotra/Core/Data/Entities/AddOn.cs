using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Entities;

// A MODULE is not unlocked by an AddOn — it's a feature flag the host app reads by
// code (ModuleCodes.X) and decides what to do with. This is how Alnotra.Assist becomes a
// paid ₹100/tenant module WITHOUT colonising EsModule.ModuleRegistry: the
// row lives on pricing surfaces (AddOns), the flag lives on entitlements
// (Features) and the enforcement layer (ModuleRegistry), and this entity is the bridge.
//
// ProductId must be the IDENTITY product (100) — referenced only to keep cross-product
// purchase prevention enforceable, the same reason ManagerEntitlementEnforcer exists.
public class AddOn
{
    public int Id { get; set; }
    /// <summary>
    /// Kept for cross-product purchase checks. Kind, not this value, decides which enforcer
    /// consumes the granted limits.
    /// </summary>
    public short ProductId { get; set; }
    public string Code { get; set; } = null!;
    public string Name { get; set; } = null!;

    /// <summary>
    /// A capacity/capability threshold the AddOn raises when active. At least one Limit
    /// across the tenant's ACTIVE AddOns wins per dimension, so activating a larger
    /// capacity AddOn — or the same one in a higher quantity — raises the cap on top of
    /// the plan with no code change. See
    /// <see cref="Alnotra.Core.Security.IEntitlementService"/>.
    /// </summary>
    public int FeatureId { get; set; }
    /// <summary>
    /// Units granted per purchased unit: 3 units at 5 each grant 15. MaxQuantity checks the summed
    /// held quantity, so with a cap of 10 a subscription already holding 6 cannot take 5 more.
    /// </summary>
    public int QuantityPerUnit { get; set; }

    public decimal? Price { get; set; }
    /// <summary>
    /// Charges follow this cycle unless OwnTerm is set, which lets a charge-only add-on bill on its
    /// own term.
    /// </summary>
    public BillingCycle BillingCycle { get; set; }
    /// <summary>
    /// Defaults to false, unlike the other catalogue rows, so a new add-on starts inactive until it
    /// is switched on.
    /// </summary>
    public bool IsActive { get; set; }

    /// <summary>
    /// Pricing-page text only. What the add-on grants is described by PerUnitLabel.
    /// </summary>
    public string? Description { get; set; }            // pricing-page explainer
    public string? Category { get; set; }               // grouping on the pricing page — analytics, communications, ...
    /// <summary>
    /// Also false by default, so a new add-on stays hidden from pricing until it is set.
    /// </summary>
    public bool IsVisibleOnPricing { get; set; }
    public short SortOrder { get; set; }

    /// <summary>
    /// The noun a subscriber sees next to the quantity: the
    /// publishable description of what having this AddOn grants, and a
    /// customer-facing label load-bearing wherever an ROI or payback figure is
    /// attributed to an AddOn that cannot be exposed. Null only on pre-backfill
    /// rows: a catalogue AddOn authors it at creation and the CHECK enforces NOT
    /// NULL from Migration 4, so nothing lands empty from then on — which also
    /// keeps every pricing surface free of the FeatureName fallback this column
    /// exists to remove.
    /// </summary>
    public string? PerUnitLabel { get; set; }

    /// <summary>
    /// Holds every activation behind a live PendingApproval carrying the
    /// Subscription.AddOnActivation kind — approve adds, reject
    /// discards. Default false: activation stays immediate with the invoice
    /// left to the next billing run.
    /// </summary>
    public bool RequiresApproval { get; set; }

    /// <summary>
    /// The total a single subscription may hold, CAPACITY included
    /// — the one place an add-on carries a ceiling of its own. Until now
    /// nothing held that line: the registry took any quantity and NextBillingRun
    /// billed it. Enforced at activation and quantity-change against the SUMMED held
    /// quantity, not the request — if two activation PendingApprovals race
    /// past the check, the second APPROVAL re-runs this check as the WHOLE-held
    /// sum (initial quantity + amendments) against the cap as it stands at
    /// approval time and SUPERSEDES (refuses) if the whole-held sum exceeds it
    /// — never silently overflows. Null means unbounded, which is every
    /// pre-existing row — backwards-compatible: no cap, billing unchanged.
    /// </summary>
    public int? MaxQuantity { get; set; }

    /// <summary>
    /// What this pricing unit optionally ADDS to a subscription —
    /// a Cost at <see cref="Cost"/>, at the parent term. Charge-only: activates
    /// at the subscription's current feature level. Null on every Feature-kind
    /// row, where the PendingActivation path owns the mechanism; the
    /// mechanism belongs to the KIND, not to whether the one shipping row uses it.
    /// </summary>
    public decimal? SetupFee { get; set; }

    /// <summary>
    /// Null for every row — a setup fee rides the parent cycle and a CHECK makes
    /// Cost price on the parent's cycle. OwnTerm is reserved for a
    /// future Cost that genuinely times differently from its subscription; with
    /// today's catalogue it hangs off nothing, and its enforcing CHECK punctures
    /// precisely nothing. It exists so that a future charge-only AddOn — one that
    /// has a price but grants no entitlements — can be billed at its own term
    /// without a migration.
    /// </summary>
    public bool OwnTerm { get; set; }

    /// <summary>
    /// Which activation EXECUTOR applies when an AddOnActivation approval reaches
    /// Approved — not what the add-on is. PerUnit is the default;
    /// the others are reserved seats, including a
    /// Cost-with-mechanism, an add-on that both charges and applies a change. Open at the
    /// registry, so adding a fifth is one new enum
    /// value and its executor, not a table change.
    /// </summary>
    public PricingModel PricingModel { get; set; } = PricingModel.PerUnit;

    /// <summary>
    /// Which enforcement surface consumes the AddOn's granted Limits (generalised
    /// from Feature/Assist). Feature = runtime enforcement via
    /// IModuleRegistry; Assist = ingress horizontal scale; DrMode = standby pricing.
    /// Pre-Migration 13 the product-scope guard was a hard-coded
    /// <c>IdentityProductId</c> referenced only by the identity modules
    /// (<c>ManagerEntitlementEnforcer</c>, <c>ModuleRegistry</c>). FinTrack is now
    /// priceable too, so that constant could no longer scope them
    /// correctly — it capped FinTrack's own add-ons; relaxing it alone would have left
    /// FinTrack enforced by PortalEntitlementEnforcer against groups that FinTrack's
    /// own surfaces never read. Either change alone breaks FinTrack, so they are one
    /// decision — and Kind is what carried that decision, not ProductId.
    /// </summary>
    public AddOnKind Kind { get; set; } = AddOnKind.Feature;

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[]? RowVer { get; set; }

    // Four further columns:
    // AllowedPlanCodes opens the attach list ManageSubscriptionAmendmentCommand
    // hard-codes to THREE add-ons, making "add WhatsApp" a CATALOGUE entry rather
    // than a schema change; TargetProduct*/TargetPlan* are what "open a product"
    // executes. All null on every shipping row.
    public string? AllowedPlanCodes { get; set; }
    /// <summary>
    /// Together with TargetPlanId, names what "open a product" executes. Both stay null for an
    /// add-on that opens nothing.
    /// </summary>
    public short? TargetProductId { get; set; }
    public int? TargetPlanId { get; set; }
}
