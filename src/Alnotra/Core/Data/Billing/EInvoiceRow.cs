using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

/// <summary>One e-invoice generation record, joined to the billing document for display.</summary>
public sealed record EInvoiceRow(
    Guid InvoiceId,
    string InvoiceNumber,
    DateOnly InvoiceDate,
    string Buyer,
    string? BuyerGstin,
    decimal Total,
    EInvoiceStatus Status,
    string Provider,
    bool IsSimulated,
    int Attempts,
    DateTime? NextAttemptAtUtc,
    string? LastError,
    string? Irn,
    DateTime? GeneratedAtUtc);
