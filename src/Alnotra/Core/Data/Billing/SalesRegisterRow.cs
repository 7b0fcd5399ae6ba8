/*
 * Immutable sales register row with date, document identity, buyer details, and decimal tax
 * amounts plus a total.
 */
namespace Alnotra.Core.Data.Billing;

public sealed record SalesRegisterRow(
      DateOnly Date
    , string Document
    , string Number
    , string BuyerName
    , string BuyerGstin
    , string PlaceOfSupply
    , decimal Taxable
    , decimal Igst
    , decimal Cgst
    , decimal Sgst
    , decimal Total);
