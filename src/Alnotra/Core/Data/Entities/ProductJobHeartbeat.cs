using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// The last state of one product's scheduled job. One row per (product, job).
/// </summary>
[Table("ProductJobHeartbeats", Schema = CoreTables.Schema)]
public class ProductJobHeartbeat
{
    /// <summary>
    /// ProductId with JobName identifies the row; every beat overwrites it.
    /// </summary>
    public short ProductId { get; set; }

    /// <summary>Stable, product-local id.</summary>
    public string JobName { get; set; } = null!;

    public string? Description { get; set; }

    public string? Host { get; set; }

    /// <summary>0 while nothing has been declared.</summary>
    public int ExpectedIntervalSeconds { get; set; }

    public DateTime FirstSeenAtUtc { get; set; }
    /// <summary>
    /// Moves on every beat. LastSuccessAtUtc moves only on a clean beat, so the gap shows a job
    /// that runs but fails.
    /// </summary>
    public DateTime LastBeatAtUtc { get; set; }

    /// <summary>Stamped only on a clean beat.</summary>
    public DateTime? LastSuccessAtUtc { get; set; }

    /// <summary>
    /// Figures from the latest beat.
    /// </summary>
    public int? LastDurationMs { get; set; }
    public int? LastItems { get; set; }

    /// <summary>Taken from the beat that reported it.</summary>
    public int ConsecutiveFailures { get; set; }

    /// <summary>
    /// The latest error reported.
    /// </summary>
    public string? LastError { get; set; }
}
