/*
 * Maps one raised alert to an AlertEvents row: the reading against its threshold, its severity,
 * message and firing time, and counts of the sinks it reached and failed.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>One raised alert. Kept whether or not its sinks were reachable.</summary>
[Table("AlertEvents", Schema = CoreTables.Schema)]
public class AlertEvent
{
    public long Id { get; set; }
    public int RuleId { get; set; }
    /// <summary>
    /// null! only silences the nullable-reference warning; nothing here assigns a real value.
    /// </summary>
    public string MetricCode { get; set; } = null!;
    public decimal Value { get; set; }
    public decimal Threshold { get; set; }
    public byte Severity { get; set; }
    public string Message { get; set; } = null!;
    public DateTime FiredAtUtc { get; set; }
    public int SinksDelivered { get; set; }
    public int SinksFailed { get; set; }
}
