using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// What a backup obligation IS - which backup, how often, and how long it may be late.
/// </summary>
[Table("BackupSchedules", Schema = CoreTables.Schema)]
public class BackupSchedule
{
    /// <summary>
    /// Surrogate key.
    /// </summary>
    [Key]
    public int Id { get; set; }

    /// <summary>BackupKind: Product|Engine|MediaMeta|MediaBytes.</summary>
    public string Kind { get; set; } = null!;

    /// <summary>A product code, or a scope's slug.</summary>
    public string Target { get; set; } = null!;

    /// <summary>How often one is due.</summary>
    public int IntervalMinutes { get; set; }

    /// <summary>How long after due it may be before it is a breach.</summary>
    public int GraceMinutes { get; set; }

    /// <summary>
    /// Defaults to true.
    /// </summary>
    public bool IsActive { get; set; } = true;
    public DateTime CreatedAtUtc { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
}
