using System;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// An operator broadcast to the partner portal - planned downtime, a security
/// notice, a changelog item. Draft -> Published -> Expired; expiry is computed
/// when EndsAtUtc < now, so the background job never flips the row.
/// </summary>
public class Announcement
{
    public int Id { get; set; }
    public short? ProductId { get; set; }              // null = every product

    public string Title { get; set; } = default!;
    public string Body { get; set; } = default!;
    public string? Kind { get; set; }                  // changelog | maintenance | security...
    public Alnotra.Core.Common.Enums.AnnouncementSeverity Severity { get; set; }   // Info | Warning | Critical

    /// <summary>
    /// Defaults to Published, so a row inserted without a status skips Draft.
    /// </summary>
    public Alnotra.Core.Common.Enums.AnnouncementStatus Status { get; set; } = Alnotra.Core.Common.Enums.AnnouncementStatus.Published;
    /// <summary>
    /// Workspaces by default; AudienceJson is optional.
    /// </summary>
    public Alnotra.Core.Common.Enums.AnnouncementAudienceKind AudienceKind { get; set; } = Alnotra.Core.Common.Enums.AnnouncementAudienceKind.Workspaces;
    public string? AudienceJson { get; set; }

    public DateTime StartsAtUtc { get; set; }
    /// <summary>
    /// Null never compares as earlier than now, so an announcement with no end never expires.
    /// </summary>
    public DateTime? EndsAtUtc { get; set; }
    public DateTime? PublishedAtUtc { get; set; }
    public Guid? PublishedBy { get; set; }

    /// <summary>
    /// Dismissals are recorded per user in AnnouncementDismissal.
    /// </summary>
    public bool IsDismissible { get; set; }
    public bool AlsoSendMessage { get; set; }

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[] RowVer { get; set; } = default!;
}
