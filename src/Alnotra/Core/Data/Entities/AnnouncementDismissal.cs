using System;

namespace Alnotra.Core.Data.Entities;

/// <summary>Absence of a row = not dismissed; MAX-on-conflict gives idempotent ack.</summary>
public class AnnouncementDismissal
{
    public int AnnouncementId { get; set; }
    /// <summary>
    /// Per user, while impressions are counted per tenant.
    /// </summary>
    public Guid UserId { get; set; }
    public DateTime DismissedAtUtc { get; set; }
}
