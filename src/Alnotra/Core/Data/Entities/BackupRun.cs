using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// One recorded backup attempt.
/// </summary>
[Table("BackupRuns", Schema = CoreTables.Schema)]
public class BackupRun
{
    /// <summary>
    /// Surrogate key.
    /// </summary>
    public long Id { get; set; }

    /// <summary>BackupKind: Product|Engine|MediaMeta|MediaBytes.</summary>
    public string Kind { get; set; } = null!;

    /// <summary>A product code, or a scope's slug - what was backed up.</summary>
    public string Target { get; set; } = null!;

    public BackupOutcome Outcome { get; set; }

    /// <summary>Null when a product reports a failure before the backup started.</summary>
    public DateTime? StartedAtUtc { get; set; }

    /// <summary>
    /// Required, even when StartedAtUtc is null.
    /// </summary>
    public DateTime FinishedAtUtc { get; set; }
    public long? SizeBytes { get; set; }
    public string? Location { get; set; }
    public string? Message { get; set; }

    /// <summary>Where it ran.</summary>
    public string? Host { get; set; }

    /// <summary>NULL for an engine-level backup.</summary>
    public short? ProductId { get; set; }

    /// <summary>
    /// The API client that reported the run, if any.
    /// </summary>
    public Guid? ApiClientId { get; set; }
    /// <summary>
    /// When the report arrived, as against FinishedAtUtc, when the run finished.
    /// </summary>
    public DateTime ReceivedAtUtc { get; set; }
}
