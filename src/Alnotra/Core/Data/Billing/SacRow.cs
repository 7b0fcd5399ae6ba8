/*
 * Holds quantity, taxable and tax amounts for one Sac value, compared by value.
 */
namespace Alnotra.Core.Data.Billing;

public sealed record SacRow(
    string Sac,
    decimal Quantity,
    decimal Taxable,
    decimal Igst,
    decimal Cgst,
    decimal Sgst);
