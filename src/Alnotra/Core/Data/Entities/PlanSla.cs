using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// What a customer is promised - one row per plan family.
/// </summary>
[Table("PlanSlas", Schema = CoreTables.Schema)]
public class PlanSla
{
    /// <summary>
    /// Surrogate key.
    /// </summary>
    [Key]
    public int Id { get; set; }

    /// <summary>The owning product; null = every product.</summary>
    public short? ProductId { get; set; }

    /// <summary>The plan family the promise applies to.</summary>
    public int? PlanFamilyId { get; set; }

    /// <summary>The promised uptime (0-100).</summary>
    public decimal TargetPercent { get; set; }

    /// <summary>The service credit owed for a missed month.</summary>
    public decimal CreditPercent { get; set; }

    /// <summary>
    /// Audit stamps for the promise.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    /// <summary>
    /// Defaults to true.
    /// </summary>
    public bool IsActive { get; set; } = true;
}
