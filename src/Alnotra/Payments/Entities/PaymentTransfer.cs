namespace Alnotra.Payments.Entities;

/// <summary>
/// One transfer leg sent out of a settled <see cref="Payment"/>, with the columns
/// <c>TransferView</c> reads.
/// </summary>
public class PaymentTransfer
{
    public Guid Id { get; set; }

    /// <summary>The payment the money leaves.</summary>
    public Guid PaymentId { get; set; }

    public Guid RecipientTenantId { get; set; }
    public decimal Amount { get; set; }
    public decimal ReversedAmount { get; set; }
    public string Status { get; set; } = null!;
    public string? ProviderTransferId { get; set; }
    public string? Label { get; set; }
    public string? FailureReason { get; set; }
    public int Attempts { get; set; }
    public bool BearsProviderFee { get; set; }
    public decimal FeeDeducted { get; set; }
    public decimal? SentAmount { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    public DateTime? SentAtUtc { get; set; }
    public Payment Payment { get; set; } = null!;
}
