using System;

namespace Alnotra.Core.Data.Entities;

/// <summary>An incident or planned-maintenance window shown on the status page.</summary>
public class Incident
{
    public int Id { get; set; }
    public string? Reference { get; set; }       // unique when set; null = portal-wide
    public string Title { get; set; } = default!;
    public Alnotra.Core.Common.Enums.IncidentImpact Impact { get; set; }
    public Alnotra.Core.Common.Enums.IncidentStatus Status { get; set; }
    /// <summary>
    /// Required; the default lifetime is anchored on AnnouncedAtUtc, not on this.
    /// </summary>
    public DateTime StartedAtUtc { get; set; }
    /// <summary>
    /// Null while the incident is open.
    /// </summary>
    public DateTime? ResolvedAtUtc { get; set; }
    /// <summary>
    /// JSON array of StatusComponent Ids; "[]" names no component.
    /// </summary>
    public string ComponentIdsJson { get; set; } = "[]";
    public bool? AffectsSla { get; set; }        // null = derive: Major => true
    /// <summary>Staff vs machine-opened (probe). Defaults Staff.</summary>
    public IncidentSource Source { get; set; } = IncidentSource.Staff;

    /// <summary>
    /// A maintenance window is its own column rather than another IncidentStatus.
    /// Impact = Maintenance already exists in the enum and would have added a
    /// class-R3 poisoning surface; a boolean is enum-free, so no V-N+2 release
    /// can be poisoned by it. IncidentStatus.Scheduled still EXISTS as an enum
    /// value (gotcha: never add or remove enum members, the numbering is
    /// byte-stable), it is simply not the primary maintenance signal.
    /// </summary>
    public bool IsMaintenance { get; set; }
    /// <summary>
    /// Planned end of a maintenance window, kept apart from the time it actually resolved.
    /// </summary>
    public DateTime? ScheduledEndUtc { get; set; }

    /// <summary>JSON array of [{ "posted_at": ISO8601, "status": "Investigating"|
    /// "Identified"|"Monitoring"|"Resolved", "message": "<text>" }].</summary>
    public string UpdatesJson { get; set; } = "[]";

    /// <summary>
    /// FK-free join toward mobile_m_probe (which lives in the push database).
    /// Declaring a cross-database FK here is a cycle-class trap.
    /// Only a machine-opened incident populates it.
    /// </summary>
    public int? ProbeId { get; set; }

    /// <summary>Incident-side paragraph-merge horizon: default lifetime is
    /// measured from the moment the SUBSCRIBER LEARNED OF the incident, not
    /// from StartedAtUtc. Null until the first announcement is emitted.</summary>
    public DateTime? AnnouncedAtUtc { get; set; }

    /// <summary>Every distinct subscriber announced OPEN_INC to. A growing-but-
    /// falling value is a prompt, cheap, visible status probe.</summary>
    public int AnnouncedCount { get; set; }

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[] RowVer { get; set; } = default!;
}
