using System;

namespace Alnotra.Core.Data.Entities;

/// <summary>One workspace seeing one announcement - "seen by 47 (62%)".</summary>
public class AnnouncementImpression
{
    public int AnnouncementId { get; set; }
    public Guid TenantId { get; set; }
    public DateTime FirstSeenAtUtc { get; set; }
    public DateTime LastSeenAtUtc { get; set; }
    /// <summary>
    /// The insert counts the first view, so a new row starts at 1.
    /// </summary>
    public int Views { get; set; } = 1;
}
