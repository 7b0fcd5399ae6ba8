/*
 * Holds one partner payout tax invoice as an immutable positional record with its amounts, GST
 * split, status, upload and verification times and the period it covers.
 */
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Partners;

/// <summary>A partner payout tax-invoice row.</summary>
public sealed record PayoutInvoiceRow(
    Guid Id, Guid PayoutId, Guid PartnerId, string Partner, string PartnerCode,
    Guid FileId, string FileName,
    string? Number, DateOnly Date, string? Gstin,
    decimal Taxable, decimal Cgst, decimal Sgst, decimal Igst, decimal Total,
    PayoutInvoiceStatus Status, string? Note,
    DateTime UploadedAtUtc, Guid? UploadedBy, DateTime? VerifiedAtUtc,
    string ItcPeriod, DateOnly PeriodFrom, DateOnly PeriodTo)
{
    /// <summary>
    /// Computed on each read, not stored: Cgst 9 + Sgst 9 + Igst 0 gives 18. Total is a separate
    /// field.
    /// </summary>
    public decimal Gst => Cgst + Sgst + Igst;
}
