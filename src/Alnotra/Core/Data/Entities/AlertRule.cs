using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A threshold evaluated against each metric snapshot, raising an alert event that the
/// configured sinks then deliver. A cooldown keeps the same condition from paging every run.
/// </summary>
[Table("AlertRules", Schema = CoreTables.Schema)]
public class AlertRule
{
    [Key]
    public int Id { get; set; }

    public string MetricCode { get; set; } = null!;
    /// <summary>
    /// Defaults to "gt": the rule fires when the value exceeds Threshold.
    /// </summary>
    public string Operator { get; set; } = "gt";
    public decimal Threshold { get; set; }
    public byte Severity { get; set; } = 2;
    /// <summary>
    /// A rule that fired at 10:00 with the default of 60 stays quiet until 11:00.
    /// </summary>
    public int CooldownMinutes { get; set; } = 60;
    public bool IsActive { get; set; } = true;
    /// <summary>
    /// Null while the rule has never been evaluated.
    /// </summary>
    public decimal? LastValue { get; set; }
    /// <summary>
    /// Start of the cooldown window.
    /// </summary>
    public DateTime? LastFiredAtUtc { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
}
