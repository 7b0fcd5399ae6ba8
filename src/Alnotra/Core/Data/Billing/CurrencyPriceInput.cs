using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

/// <summary>
/// One currency-denominated price to write into the catalog. Only Currency,
/// Kind, TargetId, SubKey and Amount are required; UnitAmount / SetupFee /
/// FlatAmount are optional and filled per kind.
///
/// TargetId / SubKey are raw ints, not typed compound keys, so this stays
/// free of any particular catalog entry's key shape.
/// </summary>
public sealed record CurrencyPriceInput(
    string Currency,
    CurrencyPriceKind Kind,
    int TargetId,
    int SubKey,
    decimal Amount,
    decimal? UnitAmount = null,
    decimal? SetupFee = null,
    decimal? FlatAmount = null);
