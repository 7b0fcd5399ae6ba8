/*
 * Holds an invoice count with taxable and tax amounts for one place of supply and rate.
 */
namespace Alnotra.Core.Data.Billing;

public sealed record B2cRow(
    string PlaceOfSupply,
    decimal Rate,
    int Invoices,
    decimal Taxable,
    decimal Igst,
    decimal Cgst,
    decimal Sgst);
