namespace Alnotra.Payments.Abstractions;

/// <summary>
/// The outcome of reversing an outbound transfer via <see cref="IGatewayReversals"/>.
/// Whether a second reversal call is safe to make after a failed or ambiguous first one is a policy
/// the consuming component decides.
/// </summary>
public sealed record GatewayReversalResult
{
    /// <summary>
    /// False covers failed and ambiguous outcomes alike, so it alone does not show a retry is safe.
    /// </summary>
    public bool Succeeded { get; init; }

    /// <summary>The reversal's own gateway-side identifier, when the gateway reports one.</summary>
    public string? ProviderReversalId { get; init; }

    public string? ErrorDetail { get; init; }
}
