using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

/// <summary>
/// Catalogue forms + reads for the ops console. Features → plans → prices → entitlement grids: the operator
/// authors what a plan includes. Inputs are parameterless classes with settable properties rather than records.
/// </summary>
public sealed class FeatureForm
{
    /// <summary>Gets or sets the catalogue code.</summary>
    public string Code { get; set; }

    /// <summary>Gets or sets the display name.</summary>
    public string Name { get; set; }

    /// <summary>Gets or sets the description shown on pricing.</summary>
    public string? Description { get; set; }

    /// <summary>Gets or sets the feature type.</summary>
    public FeatureType Type { get; set; } = FeatureType.Boolean;

    /// <summary>Gets or sets the unit a metered allowance counts in.</summary>
    public string? Unit { get; set; }

    /// <summary>Gets or sets the pricing-grid category.</summary>
    public string? Category { get; set; }

    /// <summary>Gets or sets whether the feature shows on the public pricing page.</summary>
    public bool IsVisibleOnPricing { get; set; }

    /// <summary>Gets or sets the pricing-grid sort order.</summary>
    public short SortOrder { get; set; }

    /// <summary>Gets or sets whether the feature is active.</summary>
    public bool IsActive { get; set; }

    /// <summary>Gets or sets whether a metered allowance resets at each renewal.</summary>
    public bool ResetsMonthly { get; set; }

    /// <summary>Gets or sets whether enforcement is held off (rollout flow); defaults to enforced.</summary>
    public bool RolloutHeld { get; set; }
}

/// <summary>Form for creating or editing a plan.</summary>
public sealed class PlanForm
{
    /// <summary>Gets or sets the plan code.</summary>
    public string Code { get; set; }

    /// <summary>Gets or sets the display name.</summary>
    public string Name { get; set; }

    /// <summary>Gets or sets the tagline.</summary>
    public string? Tagline { get; set; }

    /// <summary>Gets or sets the ordering tier.</summary>
    public byte Tier { get; set; }

    /// <summary>Gets or sets the trial length in days.</summary>
    public short TrialDays { get; set; }

    /// <summary>Gets or sets whether the plan is offered on the public pricing page.</summary>
    public bool IsPublic { get; set; }

    /// <summary>Gets or sets whether the plan is active.</summary>
    public bool IsActive { get; set; }
}

/// <summary>Form for creating a price on a plan.</summary>
public sealed class PriceForm
{
    /// <summary>Gets or sets the recurring amount.</summary>
    public decimal Amount { get; set; }

    /// <summary>Gets or sets the billing cycle.</summary>
    public BillingCycle Cycle { get; set; } = BillingCycle.Monthly;

    /// <summary>Gets or sets the one-time setup fee.</summary>
    public decimal SetupFee { get; set; }

    /// <summary>Gets or sets when the price takes effect (null = immediately).</summary>
    public DateOnly? EffectiveFrom { get; set; }
}

/// <summary>Entitlement-grid input for one feature of a plan.</summary>
public sealed record MatrixCell(int FeatureId, bool Enabled, int? Limit, decimal? Included, decimal? Overage);

/// <summary>Form for a feature flag.</summary>
public sealed class FlagForm
{
    /// <summary>Gets or sets the flag key.</summary>
    public string Key { get; set; }

    /// <summary>Gets or sets the display name.</summary>
    public string Name { get; set; }

    /// <summary>Gets or sets the description.</summary>
    public string? Description { get; set; }

    /// <summary>Gets or sets the product id, or null for global.</summary>
    public short? ProductId { get; set; }

    /// <summary>Gets or sets the flag mode.</summary>
    public FlagMode Mode { get; set; }

    /// <summary>Gets or sets the rollout percent for a <c>RolloutPercent</c> flag.</summary>
    public byte? RolloutPercent { get; set; }

    /// <summary>Gets or sets whether the flag is a kill switch.</summary>
    public bool IsKillSwitch { get; set; }
}

/// <summary>Form for a support entitlement override.</summary>
public sealed class OverrideForm
{
    /// <summary>Gets or sets the feature id.</summary>
    public int FeatureId { get; set; }

    /// <summary>Gets or sets the access — <c>grant</c> or <c>deny</c>.</summary>
    public string Access { get; set; }

    /// <summary>Gets or sets an optional limit override.</summary>
    public int? Limit { get; set; }

    /// <summary>Gets or sets the reason.</summary>
    public string? Reason { get; set; }

    /// <summary>Gets or sets the expiry date.</summary>
    public DateOnly? ExpiresOn { get; set; }

    /// <summary>Gets or sets whether the override is permanent.</summary>
    public bool Permanent { get; set; }
}

/// <summary>One feature row in the catalogue.</summary>
public sealed record FeatureRow(int Id, string Code, string Name, string? Description, FeatureType Type, string? Unit, string? Category, bool IsVisibleOnPricing, short SortOrder, bool IsActive, bool ResetsMonthly = false, bool RolloutHeld = false);
