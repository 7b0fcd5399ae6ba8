using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>One observation of platform metrics. The alert evaluator's input too.</summary>
[Table("OpsMetricSnapshots", Schema = CoreTables.Schema)]
public class OpsMetricSnapshot
{
    public long Id { get; set; }
    public DateTime TakenAtUtc { get; set; }
    /// <summary>
    /// Defaults to an empty JSON object, so a snapshot with no metrics still parses.
    /// </summary>
    public string MetricsJson { get; set; } = "{}";
    /// <summary>
    /// How many alerts this snapshot raised.
    /// </summary>
    public int AlertsRaised { get; set; }
}
