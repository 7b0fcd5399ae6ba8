using System.Collections.Generic;

namespace Alnotra.Payments.Abstractions;

/// <summary>
/// Parsed gateway-side view of a transfer for full-state reconciliation, when this connector
/// supports the retrieval call (<see cref="IGatewayTransfers"/> is an optional capability).
/// </summary>
public sealed record GatewayTransferResult
{
    /// <summary>
    /// True only when this connector has implemented transfer retrieval; a connector with no
    /// implemented retrieval returns <c>Supported = false</c> without any network call.
    /// </summary>
    public bool Supported { get; init; }

    /// <summary>
    /// True only when the gateway actually recognized the transfer id. <c>false</c> with no
    /// <see cref="ErrorDetail"/> is a normal not-found signal, not an API error.
    /// </summary>
    public bool Answered { get; init; }

    /// <summary>
    /// The per-destination-account lines of the transfer. Empty by default and when the gateway
    /// did not answer.
    /// </summary>
    public IReadOnlyList<GatewayTransferLineResult> Lines { get; init; } = System.Array.Empty<GatewayTransferLineResult>();

    /// <summary>Set when the gateway rejected the call rather than answering about the transfer;
    /// <see cref="Lines"/> is then empty and an unknown state should be recorded rather than guessed.</summary>
    public string? ErrorDetail { get; init; }
}
