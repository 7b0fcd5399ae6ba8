namespace Alnotra.Payments.Abstractions;

/// <summary>
/// The inputs to constructing a <b>synthetic</b> webhook - one built and signed locally so the
/// real ingestion and processing paths can be end-to-end tested without depending on a real
/// gateway callback. Deliberately minimal rather than a full inbound-event replica.
/// </summary>
public sealed record GatewaySyntheticWebhookRequest
{
    /// <summary>The gateway-side transaction id this synthetic event refers to.</summary>
    public required string TransactionId { get; init; }

    /// <summary>The amount the synthetic event reports.</summary>
    public required decimal Amount { get; init; }

    /// <summary>Whether the synthetic event reports this transaction as approved or declined.</summary>
    public bool Succeeded { get; init; } = true;

    /// <summary>An optional decline reason when <see cref="Succeeded"/> is false.</summary>
    public string? FailureReason { get; init; }
}
