using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// The write side of metric reporting. Every accepted record is retained: the aggregate is
/// rebuildable from these rows at any time, so a day that was wrong can be REPLAYED, and the
/// daily aggregate is a cache, never the only copy. IdempotencyKey makes "resend with the
/// same value" safe.
/// </summary>
[Table("ProductMetricRecords", Schema = CoreTables.Schema)]
public class ProductMetricRecord
{
    /// <summary>
    /// Every accepted record is retained, so this table only grows; hence a long key.
    /// </summary>
    [Key]
    public long Id { get; set; }

    public Guid TenantId { get; set; }
    public short ProductId { get; set; }
    public string MetricCode { get; set; } = null!;
    public DateOnly MetricDate { get; set; }

    /// <summary>For hourly rows; null for a daily row.</summary>
    public DateTime? WindowStartUtc { get; set; }

    public decimal Value { get; set; }
    /// <summary>
    /// Decides averaging versus summing when a day is rebuilt from these rows.
    /// </summary>
    public bool IsLevel { get; set; }

    /// <summary>Sender-supplied; makes a resend a no-op.</summary>
    public string? IdempotencyKey { get; set; }

    /// <summary>
    /// Arrival time, separate from MetricDate, which is the day the value belongs to.
    /// </summary>
    public DateTime ReceivedAtUtc { get; set; }
}
