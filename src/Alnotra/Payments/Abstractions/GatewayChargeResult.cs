namespace Alnotra.Payments.Abstractions;

/// <summary>
/// The outcome of one charge attempt a gateway connector made &#8212; including the case where the payer is
/// not done yet (a redirect is needed before the gateway will take the money).
/// </summary>
public sealed record GatewayChargeResult
{
    /// <summary>True when the gateway accepted a charge the connector could complete (or that needs no further payer action).</summary>
    public bool Succeeded { get; init; }

    /// <summary>
    /// The gateway's own identifier for this charge, where it issued one &#8212; null when the gateway never
    /// reached the point of assigning one.
    /// </summary>
    public string? GatewayTransactionId { get; init; }

    /// <summary>
    /// The charge's client-action payload (for example a redirect URL), when the gateway needs the payer to do
    /// something before it will take the money &#8212; otherwise null.
    /// </summary>
    public string? ClientActionPayload { get; init; }

    /// <summary>
    /// Which kind of client action <see cref="ClientActionPayload"/> and <see cref="ClientActionFields"/> carry;
    /// defaults to <c>"RedirectUrl"</c>.
    /// </summary>
    public string? ClientActionKind { get; init; } = "RedirectUrl";

    /// <summary>
    /// The charge's client action as a field bag an HTTP bridge can write out as data rather than only a bare URL;
    /// null when there is none.
    /// </summary>
    public IReadOnlyDictionary<string, string>? ClientActionFields { get; init; }

    /// <summary>The gateway's reason when it refused the charge &#8212; a per-gateway code where one was given.</summary>
    public string? ErrorDetail { get; init; }

    /// <summary>The gateway's own failure code, where it gave one (for example a specific decline type).</summary>
    public string? ProviderErrorCode { get; init; }

    /// <summary>True when the failure was a transient infrastructure issue (eligible for a later retry) rather than a definitive refusal &#8212; defaults to true (assume retry-able until told otherwise).</summary>
    public bool IsRetryable { get; init; } = true;

    /// <summary>True when the gateway reported the charge as already captured/settled &#8212; no further payer action or capture step is required for this attempt.</summary>
    public bool IsSettled { get; init; }
}
