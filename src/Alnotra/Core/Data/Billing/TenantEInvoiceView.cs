/*
 * Two immutable records carry e-invoice data: one holds a tenant e-invoice's document, submission
 * and cancellation fields, and the other adds workspace and product text to it.
 */
namespace Alnotra.Core.Data.Billing;

/// <summary>
/// As a positional record, equality compares every member, including the nullable acknowledgement
/// and cancellation fields.
/// </summary>
public sealed record TenantEInvoiceView(
    Guid Id,
    Guid TenantId,
    string Reference,
    string DocumentType,
    string DocumentNumber,
    DateOnly DocumentDate,
    string SupplierGstin,
    string BuyerGstin,
    string BuyerName,
    string SupplyType,
    decimal TotalValue,
    string Status,
    string Provider,
    bool IsSimulated,
    int Attempts,
    DateTime? NextAttemptAtUtc,
    string? LastError,
    string? Irn,
    string? AckNo,
    DateTime? AckDateUtc,
    string? SignedQrCode,
    DateTime? GeneratedAtUtc,
    DateTime? CancelledAtUtc,
    string? CancelReasonCode,
    string? CancelRemark,
    bool CanCancel,
    DateTime CreatedAtUtc);

/// <summary>
/// Nests the view whole rather than repeating its fields, so row equality also uses the view's
/// member-wise equality.
/// </summary>
public sealed record TenantEInvoiceRow(
    TenantEInvoiceView EInvoice,
    string Workspace,
    string Product);
