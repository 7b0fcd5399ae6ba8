using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// One product's to-do for one approved erasure. Appears on that product's admin panel and
/// is marked confirmed once the product's own erasure has run to completion.
/// </summary>
[Table("ErasureTasks", Schema = CoreTables.Schema)]
public class ErasureTask
{
    [Key]
    public long Id { get; set; }

    /// <summary>
    /// The approved data request. Each product the erasure reaches gets its own task.
    /// </summary>
    public Guid DataRequestId { get; set; }

    public Guid TenantId { get; set; }

    /// <summary>
    /// The product that must run the erasure and confirm it.
    /// </summary>
    public short ProductId { get; set; }

    /// <summary>
    /// When the task was raised for the product.
    /// </summary>
    public DateTime RequestedAtUtc { get; set; }

    /// <summary>
    /// NULL until confirmed - the pending state is read from this column.
    /// </summary>
    public DateTime? ConfirmedAtUtc { get; set; }

    /// <summary>What the product reported was done.</summary>
    public string? Note { get; set; }
}
