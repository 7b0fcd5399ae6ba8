namespace Alnotra.Payments.Abstractions;

/// <summary>
/// A request to reverse, wholly or partly, a payment that has
/// already been captured.
/// </summary>
public sealed record GatewayRefundRequest
{
    /// <summary>
    /// Neither this nor Amount is checked here. An unset tenant or a zero or negative amount passes
    /// through, so the caller must supply the original payment's tenant and a positive amount.
    /// </summary>
    public Guid TenantId { get; init; }

    /// <summary>
    /// The platform's stable handle for the original transaction being
    /// refunded. Each provider's refund call needs a different
    /// identifier in practice (Razorpay: the provider's payment id;
    /// PayU: the provider's transaction reference), so the provider
    /// implementation looks the right one up itself.
    /// </summary>
    public string GatewayTransactionId { get; init; } = null!;

    /// <summary>
    /// The refund amount, which may be less than, or equal to, the
    /// captured amount — refunding the full amount reverses the
    /// whole payment rather than a part of it.
    /// </summary>
    public decimal Amount { get; init; }

    /// <summary>
    /// The acquiring provider's usable credentials, resolved — as on
    /// a capture or collection request — to the same account that
    /// processed the original payment.
    /// </summary>
    public GatewayCredentials Credentials { get; init; } = null!;

    /// <summary>
    /// An optional human-readable note recorded against the refund
    /// at the provider's end.
    /// </summary>
    public string? Reason { get; init; }
}
