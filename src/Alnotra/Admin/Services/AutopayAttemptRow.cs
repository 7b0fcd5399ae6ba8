using Alnotra.Core.Data.Entities;

namespace Alnotra.Admin.Services;

/// <summary>One autopay queue row.</summary>
public sealed record AutopayAttemptRow(
    Guid Id,
    Guid InvoiceId,
    string InvoiceNumber,
    string Organisation,
    short? ProductId,
    byte AttemptNumber,
    decimal Amount,
    AutopayAttemptStatus Status,
    string? FailureClassification,
    string? FailureReason,
    DateTime? NextRetryAtUtc,
    Guid? EnginePaymentId,
    DateTime CreatedAtUtc);
