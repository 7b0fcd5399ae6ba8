namespace Alnotra.Messaging.Entities;

/// <summary>
/// Record of a single email or SMS dispatch. Retained for delivery reporting and dashboard
/// metrics. There is deliberately no Modified audit or soft-delete column—a logged message is
/// never edited.
/// </summary>
public class NotificationLog
{
    public long NotificationLogId { get; set; }
    public Guid TenantId { get; set; }
    public short? ProductId { get; set; }
    /// <summary>FK into notif.NotificationTemplate; null for provider-triggered/free-form messages.</summary>
    public int? TemplateId { get; set; }
    /// <summary>
    /// Render language of this message. Null only for rows written before the field existed.
    /// </summary>
    public string? LanguageCode { get; set; }
    /// <summary>
    /// Channel this message is delivering on, e.g. EMAIL or SMS.
    /// </summary>
    public string Channel { get; set; } = null!;
    /// <summary>PATIENT, STAFF, PROVIDER or FREE_TEXT.</summary>
    public string RecipientType { get; set; } = null!;
    /// <summary>
    /// The address format follows Channel: an email address for EMAIL, a phone number for SMS.
    /// </summary>
    public string RecipientAddress { get; set; } = null!;
    public Guid? RecipientCustomerId { get; set; }
    /// <summary>Correlates the message to its domain event (Encounter, Appointment...).</summary>
    public string? RelatedEntityName { get; set; }
    /// <summary>
    /// Kept as a string so entities with any key type can be referenced; read it together with
    /// RelatedEntityName.
    /// </summary>
    public string? RelatedEntityId { get; set; }
    /// <summary>
    /// Rendered subject/body, encrypted at rest.
    /// </summary>
    public string? RenderedPayloadEncrypted { get; set; }
    public string? ProviderMessageId { get; set; }
    public string? ErrorDetail { get; set; }
    /// <summary>
    /// Non-nullable, unlike SentAt, so every row can be ordered and aged by the time it was queued.
    /// </summary>
    public DateTime QueuedAt { get; set; }
    public DateTime? SentAt { get; set; }
    /// <summary>
    /// When a sweep claimed this message for processing; null outside that window.
    /// </summary>
    public DateTime? ClaimedAtUtc { get; set; }
    /// <summary>
    /// Latch for cost resolution, set with the timestamp written to
    /// <see cref="MessageProviderCost.RecordedAtUtc"/>, so a message is priced at most once.
    /// Null means the message has never been priced.
    /// </summary>
    public DateTime? ResolutionClaimedAtUtc { get; set; }
    /// <summary>
    /// Queued -> Sent / Failed / Cancelled / Retry.
    /// </summary>
    public string Status { get; set; } = "Queued";

    /// <summary>
    /// Navigation for TemplateId; it stays null whenever TemplateId is null, as for free-form
    /// messages.
    /// </summary>
    public NotificationTemplate? Template { get; set; }
}
