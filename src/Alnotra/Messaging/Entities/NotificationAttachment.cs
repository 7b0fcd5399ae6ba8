namespace Alnotra.Messaging.Entities;

/// <summary>
/// Binds a stored file to the log row it was sent with.
/// Attachments belong to the <i>log</i> and nowhere else.
/// </summary>
public class NotificationAttachment
{
    /// <summary>Identity.</summary>
    public long NotificationAttachmentId { get; set; }

    /// <summary>The notifications-log row this attachment was sent with.</summary>
    public long NotificationLogId { get; set; }

    /// <summary>Tenant scope, carried from the log row for cheap scoped reads.</summary>
    public Guid TenantId { get; set; }

    /// <summary>
    /// The File module's own surrogate. Deliberately NOT a foreign key: files live in a
    /// different schema.
    /// </summary>
    public Guid FileId { get; set; }

    /// <summary>
    /// Name snapshot taken at send time. Denormalised deliberately — the log row must
    /// still read correctly with no join across modules once the file is deleted.
    /// </summary>
    public string? FileName { get; set; }

    /// <summary>Content-type snapshot — same reason as <see cref="FileName"/>.</summary>
    public string? ContentType { get; set; }

    /// <summary>Size snapshot in bytes.</summary>
    public long SizeBytes { get; set; }

    /// <summary>Display order on the timeline drawer.</summary>
    public int SortOrder { get; set; }

    /// <summary>
    /// When this binding row was written. FileName, ContentType and SizeBytes are snapshots taken
    /// at send time.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Navigation to the log row named by NotificationLogId. TenantId is carried from that row, so
    /// the two must agree.
    /// </summary>
    public NotificationLog? NotificationLog { get; set; }
}
