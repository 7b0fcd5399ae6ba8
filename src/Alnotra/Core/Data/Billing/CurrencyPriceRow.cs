/*
 * Immutable record of one currency price row, keyed by kind, target and sub-key, with optional
 * unit, setup and flat amounts.
 */
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

public sealed record CurrencyPriceRow(
    int Id,
    string Currency,
    CurrencyPriceKind Kind,
    int TargetId,
    int SubKey,
    decimal Amount,
    decimal? UnitAmount,
    decimal? SetupFee,
    decimal? FlatAmount,
    string Target);
