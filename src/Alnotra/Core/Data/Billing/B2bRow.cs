/*
 * Immutable record with value equality holding one invoice's number, date, buyer, place of supply,
 * rate, taxable amount, tax split and total.
 */
using System;

namespace Alnotra.Core.Data.Billing;

public sealed record B2bRow(
    string InvoiceNumber,
    DateOnly InvoiceDate,
    string BuyerGstin,
    string BuyerName,
    string PlaceOfSupply,
    decimal Rate,
    decimal Taxable,
    decimal Igst,
    decimal Cgst,
    decimal Sgst,
    decimal Total);
