namespace Alnotra.Messaging.Communication;

/// <summary>
/// Outcome of an inbound receipt webhook: whether it was accepted, whether it was a duplicate,
/// a refusal reason when it was rejected, and the stored webhook event id.
/// </summary>
public sealed record WebhookReceipt(
    bool Accepted,
    bool IsDuplicate,
    string? Refusal,
    long? WebhookEventId);
