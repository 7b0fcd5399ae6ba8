using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A restore rehearsal: a backup proven to restore, with the what-to-check list run against
/// the restored copy.
/// </summary>
[Table("RestoreDrills", Schema = CoreTables.Schema)]
public class RestoreDrill
{
    /// <summary>
    /// Surrogate key.
    /// </summary>
    public long Id { get; set; }
    public DrillKind Kind { get; set; }

    /// <summary>What was restored.</summary>
    public string? Target { get; set; }

    /// <summary>
    /// When the rehearsal began - the drill's own start, not its close.
    /// </summary>
    public DateTime StartedAtUtc { get; set; }

    /// <summary>The moment the backup under test was taken.</summary>
    public DateTime BackupPointUtc { get; set; }

    /// <summary>
    /// Null until the restore finished.
    /// </summary>
    public DateTime? RestoredAtUtc { get; set; }

    /// <summary>StartedAtUtc - BackupPointUtc: how much work a restore would put back.</summary>
    public int RpoMinutes { get; set; }

    /// <summary>How long the restore took.</summary>
    public int? RtoMinutes { get; set; }

    /// <summary>
    /// The drill's verdict; the per-item checks are in RestoreDrillAssertion.
    /// </summary>
    public DrillOutcome Outcome { get; set; }
    public string? Notes { get; set; }
    public Guid? RecordedBy { get; set; }
    public DateTime CreatedAtUtc { get; set; }

    // ------------------------------------------------------------------
    // Two-step open/record lifecycle
    // ------------------------------------------------------------------

    /// <summary>
    /// The tenant the drill is for; null for a drill not tied to one tenant.
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary>
    /// Defaults to Completed, so a drill recorded in one step needs no second write. An opened
    /// drill carries Started until recorded.
    /// </summary>
    public RestoreDrillStatus Status { get; set; } = RestoreDrillStatus.Completed;

    /// <summary>A named file on the host that produced it.</summary>
    public string? BackupReference { get; set; }

    /// <summary>Data lost, measured, beside the restore's own RPO/RTO.</summary>
    public int? DataLostSeconds { get; set; }

    /// <summary>Null while Started.</summary>
    public DateTime? CompletedAtUtc { get; set; }
    /// <summary>
    /// Set together with CompletedAtUtc.
    /// </summary>
    public Guid? CompletedBy { get; set; }
}
