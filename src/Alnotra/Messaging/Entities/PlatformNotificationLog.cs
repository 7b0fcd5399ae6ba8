namespace Alnotra.Messaging.Entities;

/// <summary>
/// Platform-scoped message/audit record — the sibling of NotificationLog for emails sent by
/// platform workflows such as signup requests.
/// </summary>
public class PlatformNotificationLog
{
    public long PlatformNotificationLogId { get; set; }
    /// <summary>Tenant whose branding and sender identity apply; null only for platform-scoped notifications.</summary>
    public Guid? TenantId { get; set; }
    /// <summary>
    /// Set when the message belongs to a signup request; null for other platform workflows.
    /// </summary>
    public long? SignupRequestId { get; set; }
    public string? TemplateCode { get; set; }
    /// <summary>
    /// Unlike on NotificationLog, channel and recipient are nullable here.
    /// </summary>
    public string? Channel { get; set; }
    public string? RecipientAddress { get; set; }
    /// <summary>
    /// Subject and Body are separate columns here, whereas NotificationLog keeps a single encrypted
    /// rendered payload.
    /// </summary>
    public string? Subject { get; set; }
    public string? Body { get; set; }
    /// <summary>
    /// Queued → Sent / Failed.
    /// </summary>
    public string Status { get; set; } = "Queued";
    public string? ProviderMessageId { get; set; }
    public string? ErrorDetail { get; set; }
    public string? RelatedEntityName { get; set; }
    public string? RelatedEntityId { get; set; }
    /// <summary>Number of attempts made to contact the provider.</summary>
    public int AttemptCount { get; set; }
    public DateTime QueuedAt { get; set; }
    public DateTime? SentAt { get; set; }
    /// <summary>
    /// When the message was claimed for processing.
    /// </summary>
    public DateTime? ClaimedAtUtc { get; set; }
}
