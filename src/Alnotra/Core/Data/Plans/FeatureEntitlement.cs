using System;
using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Plans;

/// <summary>
/// One metered or gated feature resolved for an entity (user, team, etc.)
/// against its current plan and any stacked add-on boosts.
/// </summary>
/// <param name="Code">The feature code this entitlement resolves, e.g. <c>projects</c>.</param>
/// <param name="Name">Display name of the feature.</param>
/// <param name="Type">The feature's <see cref="FeatureType"/> kind.</param>
/// <param name="Unit">Billable unit label (e.g. <c>project</c>), or <c>null</c> when unmetered.</param>
/// <param name="Enabled">Effective availability once plan and add-on sources are combined.</param>
/// <param name="Limit">Total allowance after add-ons stack on; <c>null</c> means unlimited (no cap).</param>
/// <param name="Included">Portion of the allowance the plan itself grants before add-ons, or <c>null</c> when not separately tracked.</param>
/// <param name="OverageUnitPrice">Per-unit price for usage past <paramref name="Limit"/>, or <c>null</c> when overage isn't billable.</param>
/// <param name="Used">Current consumption against this feature.</param>
/// <param name="Source">Where this entitlement came from — the plan itself, add-ons, or both.</param>
/// <param name="AddedByAddOns">Extra allowance contributed by active add-ons beyond the plan's own limit.</param>
/// <param name="Module">The module key that authored an enforced usage limit, or <c>null</c> for a catalog feature.</param>
/// <param name="OverLimit">Whether usage has reached or exceeded <paramref name="Limit"/>.</param>
/// <param name="GraceEndsAtUtc">End of the soft-cap window opened when a limit is breached; <c>null</c> when not applicable.</param>
/// <param name="Enforce">Whether this usage limit is enforced.</param>
/// <param name="Baseline">Plan-derived enforced cap, independent of add-ons; <c>null</c> if unset by plan.</param>
/// <param name="PlanLimit">What the plan itself allows, without add-on capacity; <c>null</c> when not applicable.</param>
/// <param name="LimitBeforeBaseline">Pre-baseline limit when baseline was applied; <c>null</c> when not applicable.</param>
public sealed record FeatureEntitlement(
    string Code,
    string Name,
    FeatureType Type,
    string? Unit,
    bool Enabled,
    long? Limit,
    decimal? Included,
    decimal? OverageUnitPrice,
    decimal Used,
    EntitlementSource Source,
    long AddedByAddOns = 0,
    string? Module = null,
    bool OverLimit = false,
    DateTime? GraceEndsAtUtc = null,
    bool Enforce = false,
    long? Baseline = null,
    long? PlanLimit = null,
    long? LimitBeforeBaseline = null);

/// <summary>
/// A module toggle plus its switch presentation.
/// </summary>
/// <param name="Code">The module key this describes.</param>
/// <param name="Name">Display name of the module.</param>
/// <param name="On">Whether this module's switch is turned on for the entity.</param>
public sealed record ModuleState(string Code, string Name, bool On);

/// <summary>
/// A generic feature-gate flag and its switch presentation.
/// </summary>
/// <param name="Key">The gate key this describes, e.g. <c>SSO_SAML</c>.</param>
/// <param name="On">Whether this gate's switch is turned on for the entity.</param>
public sealed record FlagState(string Key, bool On);
