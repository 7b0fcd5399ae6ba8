using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Alnotra.Core.Data.Entities;

/// <summary>
/// Measured uptime for one product and month: the value the credit compares against the promise.
/// </summary>
[Table("SlaUptime", Schema = CoreTables.Schema)]
public class SlaUptime
{
    /// <summary>
    /// Surrogate key.
    /// </summary>
    [Key]
    public long Id { get; set; }

    public short ProductId { get; set; }

    /// <summary>'yyyy-MM'.</summary>
    public string Month { get; set; } = null!;

    /// <summary>
    /// Worked example: a 30-day month is 43200 minutes.
    /// </summary>
    public int TotalMinutes { get; set; }
    public int DowntimeMinutes { get; set; }
    /// <summary>
    /// Worked example: 43 minutes down in 43200 gives 99.90.
    /// </summary>
    public decimal UptimePercent { get; set; }
    /// <summary>
    /// The number of outages counted in the month.
    /// </summary>
    public int Incidents { get; set; }

    /// <summary>FALSE for the month still in progress.</summary>
    public bool IsFinal { get; set; }

    public DateTime ComputedAtUtc { get; set; }
}
