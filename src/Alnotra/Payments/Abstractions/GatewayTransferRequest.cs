namespace Alnotra.Payments.Abstractions;

/// <summary>A batched payout of a settled payment to other parties.</summary>
public sealed record GatewayTransferRequest
{
    /// <summary>The payment the batch belongs to.</summary>
    public Guid PaymentId { get; init; }

    /// <summary>The reference that accompanies the batch.</summary>
    public string PaymentReference { get; init; }

    /// <summary>
    /// Applies to every line's Amount; lines carry no currency of their own.
    /// </summary>
    public string CurrencyCode { get; init; }
    /// <summary>
    /// Shared by the whole batch.
    /// </summary>
    public GatewayCredentials Credentials { get; init; }

    /// <summary>The batched lines.</summary>
    public IReadOnlyList<GatewayTransferLine> Lines { get; init; }
}
