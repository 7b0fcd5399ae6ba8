/*
 * Immutable records describing an e-invoice request and the results of generating or cancelling
 * one.
 */
using System;

namespace Alnotra.Core.Data.Billing
{
    /// <summary>
    /// DocumentType falls back to "INV" when omitted; every other field must be supplied.
    /// </summary>
    public sealed record EInvoiceRequest(
        Guid InvoiceId,
        string SupplierGstin,
        string DocumentNumber,
        DateOnly DocumentDate,
        string BuyerGstin,
        decimal TotalValue,
        int ItemCount,
        string MainSac,
        string PayloadJson,
        DateTime RequestedAtUtc,
        string DocumentType = "INV");

    /// <summary>
    /// Only Success and Transient are non-nullable, so a result may leave the Irn fields or the
    /// error fields unset.
    /// </summary>
    public sealed record EInvoiceResult(
        bool Success,
        string? Irn,
        string? AckNo,
        DateTime? AckDateUtc,
        string? SignedQrCode,
        string? ErrorCode,
        string? ErrorMessage,
        bool Transient);

    public sealed record EInvoiceCancelResult(
        bool Success,
        DateTime? CancelledAtUtc,
        string? Error);
}
