namespace Alnotra.Messaging.Entities;

/// <summary>
/// An inbound (mobile-originating) message and, where it can be matched, a reply to a prior
/// outbound. <see cref="OptOutDetected"/> is recognised (from a STOP/UNSUBSCRIBE body),
/// stored, and surfaced, but NOT acted on.
/// </summary>
public class InboundMessage
{
    public long InboundMessageId { get; set; }
    /// <summary>
    /// Nullable, so a row can exist with no tenant attached. Such a row never matches a query
    /// filtered by a tenant id.
    /// </summary>
    public Guid? TenantId { get; set; }
    public int? ProviderAccountId { get; set; }
    public string? ProviderCode { get; set; }

    /// <summary>SMS · WhatsApp · RCS.</summary>
    public string? Channel { get; set; }
    public string? ProviderMessageId { get; set; }

    /// <summary>Masked on write — never stored raw outside
    /// <see cref="FromAddressEncrypted"/>.</summary>
    public string? FromAddressMasked { get; set; }
    public string? FromAddressEncrypted { get; set; }
    /// <summary>
    /// Encrypted like FromAddressEncrypted; FromAddressMasked is the only sender field readable
    /// without decrypting.
    /// </summary>
    public string? BodyEncrypted { get; set; }

    /// <summary>Set only when this inbound is recognisably a reply to a known outbound.</summary>
    public long? InReplyToNotificationLogId { get; set; }

    /// <summary>A STOP/UNSUBSCRIBE keyword was detected in the body. Recognised and stored
    /// only — never acted on; see the class summary and
    /// <see cref="SuppressedAddress.Suppressed"/>.</summary>
    public bool OptOutDetected { get; set; }

    public bool IsRead { get; set; }
    public Guid? ReadByUserId { get; set; }
    public DateTime? ReadAtUtc { get; set; }

    /// <summary>Link back to the <see cref="WebhookEvent"/> this arrived in.</summary>
    public long? WebhookEventId { get; set; }
    public DateTime ReceivedAtUtc { get; set; }

    /// <summary>When this message was announced to the tenant's users.</summary>
    public DateTime? AnnouncedAtUtc { get; set; }
}
