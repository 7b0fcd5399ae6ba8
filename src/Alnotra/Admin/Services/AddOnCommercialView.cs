using System.Collections.Generic;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Admin.Services;

/// <summary>The editorial row plus its commercial freight — identity, prices,
/// tiers, what it costs today.</summary>
public sealed record AddOnCommercialView(
    int AddOnId, string Code, string Name, AddOnKind Kind, short? TargetProductId,
    int? TargetPlanId, PricingModel Model,
    IReadOnlyList<AddOnPrice> Prices,
    IReadOnlyDictionary<int, IReadOnlyList<PriceTier>> Tiers,
    decimal? PriceToday);
