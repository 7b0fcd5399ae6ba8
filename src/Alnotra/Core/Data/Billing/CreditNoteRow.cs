/*
 * Immutable record for one credit note, linked to an invoice number and buyer, with reason,
 * taxable, tax and total amounts.
 */
using System;

namespace Alnotra.Core.Data.Billing;

public sealed record CreditNoteRow(
    string Number,
    DateOnly NoteDate,
    string InvoiceNumber,
    string BuyerGstin,
    string BuyerName,
    string Reason,
    decimal Taxable,
    decimal Igst,
    decimal Cgst,
    decimal Sgst,
    decimal Total);
