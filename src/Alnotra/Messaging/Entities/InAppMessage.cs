namespace Alnotra.Messaging.Entities;

/// <summary>
/// One row per (notification, user) an in-app notification was fanned out to. One notification
/// with N audience members is N rows here, not N duplicated NotificationLog rows; ReadAtUtc /
/// DismissedAtUtc per-user state lives on this row.
/// </summary>
public class InAppMessage
{
    public long InAppMessageId { get; set; }
    public Guid TenantId { get; set; }
    /// <summary>
    /// Shared by every row fanned out from the same notification.
    /// </summary>
    public long NotificationLogId { get; set; }
    /// <summary>
    /// The tenant user this message is addressed to.
    /// </summary>
    public Guid UserId { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    /// <summary>
    /// Null means this user has not read it yet; it is set independently of other recipients.
    /// </summary>
    public DateTime? ReadAtUtc { get; set; }
    public DateTime? DismissedAtUtc { get; set; }

    public NotificationLog NotificationLog { get; set; } = null!;
}
