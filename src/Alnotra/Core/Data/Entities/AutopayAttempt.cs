/*
 * Holds one row for each try at charging an invoice's saved payment method: the amount, the method
 * and engine payment used, its status and failure details, and any next retry time.
 */
using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Entities;

/// <summary>One attempt to charge an invoice's saved payment method.</summary>
public class AutopayAttempt
{
    public Guid Id { get; set; }
    public Guid InvoiceId { get; set; }
    public Guid OrganisationId { get; set; }
    public Guid? TenantId { get; set; }
    public short? ProductId { get; set; }
    /// <summary>
    /// Stored as a byte, so it can only hold values from 0 to 255.
    /// </summary>
    public byte AttemptNumber { get; set; }
    public Guid? PaymentMethodId { get; set; }
    public Guid? EnginePaymentId { get; set; }
    public string? IdempotencyKey { get; set; }
    public decimal Amount { get; set; }
    public AutopayAttemptStatus Status { get; set; }
    public string? FailureClassification { get; set; }
    public string? FailureReason { get; set; }
    public DateTime? NextRetryAtUtc { get; set; }
    public Guid? BillingPaymentId { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    public DateTime? CompletedAtUtc { get; set; }
}
