using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Plans;

/// <summary>One charged row of a priced breakdown — the same rows a tenant's invoice would show.</summary>
public sealed record PriceLine(string Text, decimal Amount);

/// <summary>
/// Itemised result of pricing a plan: the base, unit and discount amounts,
/// the total and the charged rows. Units and grid quantities are whole.
/// </summary>
public sealed record PriceBreakdown(
    PricingModel Model,
    int? Quantity,
    int BillableUnits,
    decimal Base,
    decimal Units,
    decimal Discount,
    decimal Total,
    IReadOnlyList<PriceLine> Lines);
