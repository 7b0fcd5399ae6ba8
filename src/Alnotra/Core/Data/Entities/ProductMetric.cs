using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// Catalog — a metric the owning product declares. Core has no bespoke entity per metric,
/// so adding a product's metric is DATA, not code.
/// </summary>
[Table("ProductMetrics", Schema = CoreTables.Schema)]
public class ProductMetric
{
    /// <summary>
    /// Surrogate key. Code is product-scoped, so two products may declare the same Code, and
    /// ProductId with Code names one metric.
    /// </summary>
    [Key]
    public int Id { get; set; }

    public short ProductId { get; set; }

    /// <summary>Stable, product-scoped, snake_case ("ticket_open", "paid_users").</summary>
    public string Code { get; set; } = null!;

    public string Name { get; set; } = null!;
    public string? Unit { get; set; }
    public string? Description { get; set; }

    /// <summary>Counter (cumulative) or Gauge (level).</summary>
    public ProductMetricKind Kind { get; set; }

    /// <summary>True for the ONE headline "is this being used" metric per product.</summary>
    public bool IsActivity { get; set; }

    /// <summary>
    /// Defaults to true, so a newly declared metric is live.
    /// </summary>
    public bool IsActive { get; set; } = true;
    /// <summary>
    /// Display order within the product's metrics.
    /// </summary>
    public short SortOrder { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
}
