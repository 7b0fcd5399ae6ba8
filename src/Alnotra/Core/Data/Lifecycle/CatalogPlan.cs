using System.Collections.Generic;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Plans;

namespace Alnotra.Core.Data.Lifecycle;

/// <summary>
/// Catalog plan including prices.
/// </summary>
public sealed record CatalogPlan(
    int Id,
    string Code,
    string Name,
    string Tagline,
    byte Tier,
    short TrialDays,
    IReadOnlyList<CatalogPrice> Prices,
    BillingCycle DefaultCycle = BillingCycle.Monthly,
    bool SelfServe = true,
    bool PerUnit = false,
    string? UnitLabel = null,
    int? MinUnits = null,
    int? MaxUnits = null,
    IReadOnlyList<ChargeLine>? Charges = null);
