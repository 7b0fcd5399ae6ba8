using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A staff capability: one action on one object, assignable to staff roles.
/// </summary>
[Table("StaffCapabilities", Schema = CoreTables.Schema)]
public class StaffCapability
{
    // Code identifies the metadata object (e.g., BillingDetails, Customers).
    public string Code { get; set; } = null!;

    /// <summary>
    /// Display name.
    /// </summary>
    public string Name { get; set; } = null!;

    public string? Description { get; set; }

    // The application area this capability belongs to.
    public string AppArea { get; set; } = null!;

    // Approval action the grant represents, if any.
    public string? ApprovalAction { get; set; }

    // Product gate: null = cross-product; else the owning product.
    public short? ProductId { get; set; }

    /// <summary>
    /// Display order.
    /// </summary>
    public short SortOrder { get; set; }

    /// <summary>
    /// Defaults to true.
    /// </summary>
    public bool IsActive { get; set; } = true;

    /// <summary>
    /// Audit stamps.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    public Guid? CreatedBy { get; set; }

    public DateTime? UpdatedAtUtc { get; set; }

    public Guid? UpdatedBy { get; set; }
}
