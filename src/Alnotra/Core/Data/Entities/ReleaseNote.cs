using System;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A product release note. When this surface was first specced, an
/// Announcement of Kind "changelog" stood in; the owner's ask is a formal,
/// versioned one, so it earns a table of its own rather than overloading
/// the other.
/// </summary>
public class ReleaseNote
{
    public int Id { get; set; }
    /// <summary>
    /// Required, unlike the nullable ProductId on Announcement.
    /// </summary>
    public short ProductId { get; set; }
    /// <summary>
    /// Free-form text; no version format is enforced here.
    /// </summary>
    public string Version { get; set; } = default!;
    public Alnotra.Core.Common.Enums.ReleaseAudience Audience { get; set; } = Alnotra.Core.Common.Enums.ReleaseAudience.Partner;
    public string Title { get; set; } = default!;
    public string BodyMarkdown { get; set; } = default!;
    /// <summary>
    /// There is no status column, so this timestamp is the only publish marker here.
    /// </summary>
    public DateTime? PublishedAtUtc { get; set; }

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[] RowVer { get; set; } = default!;
}
