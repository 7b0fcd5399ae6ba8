using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// The aggregate read model. One row per metric per day, so a day appears EXACTLY once:
/// re-rolling a day upserts it, never duplicates.
/// </summary>
[Table("WorkspaceMetricDaily", Schema = CoreTables.Schema)]
public class WorkspaceMetricDaily
{
    /// <summary>
    /// One row per tenant, metric and day. A re-roll of a day replaces that row rather than adding
    /// one.
    /// </summary>
    public Guid TenantId { get; set; }

    /// <summary>A product's own metric, or a derived workspace level.</summary>
    public string MetricCode { get; set; } = null!;

    /// <summary>
    /// A date with no time part, so the hour a day was rolled never splits it into two rows.
    /// </summary>
    public DateOnly MetricDate { get; set; }

    /// <summary>The producing product; 0 for a derived workspace level.</summary>
    public short ProductId { get; set; }

    /// <summary>
    /// For a counter this is the day's total; for a level, the day's reading. Levels of 10 and 20
    /// over two days aggregate to 15, not 30.
    /// </summary>
    public decimal Value { get; set; }

    /// <summary>
    /// Defaults to Product. A derived workspace level carries ProductId 0.
    /// </summary>
    public MetricSource Source { get; set; } = MetricSource.Product;

    public DateTime UpdatedAtUtc { get; set; }

    /// <summary>A LEVEL is averaged when a period aggregates, never summed.</summary>
    public bool IsLevel { get; set; }
}

/// <summary>
/// One row per (tenant, product) — the activity summary.
/// "No activity" is a DATED "nothing since X", never a count.
/// </summary>
[Table("WorkspaceActivity", Schema = CoreTables.Schema)]
public class WorkspaceActivity
{
    /// <summary>
    /// One row per tenant and product.
    /// </summary>
    public Guid TenantId { get; set; }
    public short ProductId { get; set; }

    /// <summary>Null = this product has carried no activity at all.</summary>
    public DateTime? FirstActivityAtUtc { get; set; }

    /// <summary>
    /// Null together with FirstActivityAtUtc while the product has carried no activity.
    /// </summary>
    public DateTime? LastActivityAtUtc { get; set; }
    public decimal Activity30d { get; set; }
    public decimal Activity24h { get; set; }
    public DateTime UpdatedAtUtc { get; set; }
}
