namespace Alnotra.Payments.Abstractions;

public sealed record GatewayRefundResult
{
    public bool Succeeded { get; init; }

    /// <summary>
    /// Populated when <see cref="Succeeded"/> is true. Each provider
    /// names its own refund id (Razorpay's <c>rfnd_…</c>, etc); the
    /// caller persists it on the <c>Refund</c> row as the
    /// bank-reconciliation handle.
    /// </summary>
    public string? GatewayRefundId { get; init; }

    /// <summary>
    /// Expected when Succeeded is false, but nothing requires it, so it may be null.
    /// </summary>
    public string? ErrorDetail { get; init; }
}
