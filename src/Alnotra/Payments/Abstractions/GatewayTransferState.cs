namespace Alnotra.Payments.Abstractions;

/// <summary>
/// A point-in-time gateway view of one transfer, which can be split across more than one
/// destination account.
/// </summary>
public sealed record GatewayTransferState
{
    /// <summary>
    /// True only when the gateway actually answered about this transfer id.
    /// A gateway with no record of it leaves this <c>false</c>; that is not an API rejection.
    /// </summary>
    public bool Known { get; init; }

    /// <summary>
    /// The total amount the gateway reports reversed against this transfer. Zero when the gateway
    /// reports no reversal at all.
    /// </summary>
    public decimal AmountReversed { get; init; }

    /// <summary>The gateway's own status string for this transfer, when it reports one.</summary>
    public string? ProviderStatus { get; init; }

    /// <summary>
    /// Set when the gateway rejected the call rather than answering. Known then stays false, and a
    /// zero AmountReversed does not mean the gateway reported no reversal.
    /// </summary>
    public string? ErrorDetail { get; init; }
}
