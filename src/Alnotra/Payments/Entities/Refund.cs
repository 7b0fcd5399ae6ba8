namespace Alnotra.Payments.Entities;

/// <summary>
/// One refund against a <see cref="Payment"/>, with the columns <c>RefundView</c> reads.
/// </summary>
public class Refund
{
    public Guid Id { get; set; }

    /// <summary>The payment this refund returns money from.</summary>
    public Guid PaymentId { get; set; }

    public decimal Amount { get; set; }
    public string Status { get; set; } = null!;
    public string Source { get; set; } = null!;
    public string? ProviderRefundId { get; set; }
    public string? Reason { get; set; }
    public string? FailureReason { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    public DateTime? CompletedAtUtc { get; set; }
    public Payment Payment { get; set; } = null!;
}
