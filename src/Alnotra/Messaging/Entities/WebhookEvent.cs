namespace Alnotra.Messaging.Entities;

/// <summary>
/// One inbound provider webhook payload, stored encrypted first and processed only after — so
/// a processing failure never loses the original body.
/// </summary>
public class WebhookEvent
{
    public long WebhookEventId { get; set; }
    public string? ProviderCode { get; set; }

    /// <summary>For correlation — the provider's message identifier as carried in the
    /// payload.</summary>
    public string? ProviderMessageId { get; set; }

    /// <summary>The key redeliveries are deduplicated on, used where
    /// <see cref="ProviderMessageId"/> alone is not unique.</summary>
    public string? DedupKey { get; set; }

    /// <summary>Unencrypted, masked summary for display and search — never a raw credential
    /// value.</summary>
    public string? PayloadMasked { get; set; }

    /// <summary>The raw encrypted body, retained until processing succeeds.</summary>
    public string? RawBodyEncrypted { get; set; }

    /// <summary><c>DeliveryStatus</c> · <c>Failover</c> · <c>Acknowledgement</c>.</summary>
    public string PayloadKind { get; set; } = "Unknown";

    /// <summary>Pending · Processing · Processed · Failed · Unmatched.</summary>
    public string Status { get; set; } = "Pending";
    public int AttemptCount { get; set; }
    public string? ProcessingError { get; set; }
    /// <summary>
    /// The provider's own event time, which may be absent. ReceivedAtUtc is non-nullable, so
    /// ordering by it never meets a null.
    /// </summary>
    public DateTime? EventTimestampUtc { get; set; }
    public DateTime ReceivedAtUtc { get; set; }
    public DateTime? ProcessedAtUtc { get; set; }
    public DateTime? ClaimedAtUtc { get; set; }
}
