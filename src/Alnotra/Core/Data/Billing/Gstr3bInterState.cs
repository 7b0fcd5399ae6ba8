/*
 * Immutable row keyed by Pos, holding an IGST amount and its taxable value.
 */
namespace Alnotra.Core.Data.Billing;

public sealed record Gstr3bInterState(string Pos, decimal Igst, decimal Taxable);
