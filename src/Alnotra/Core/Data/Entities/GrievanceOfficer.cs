using System;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// TRAI / IGMS grievance officer designation, shown on the customer's
/// help-desk landing page. Immutable once a case references it, we keep
/// the old row for historical cases and create a new row for the new
/// officer (same rule as the legacy app). Cached 15 minutes.
/// </summary>
public class GrievanceOfficer
{
    public int Id { get; set; }
    public short? ProductId { get; set; }      // null = all products
    public Guid? TenantId { get; set; }

    public string Name { get; set; } = default!;
    public string? Designation { get; set; }

    /// <summary>
    /// Only Name is required, so a row may list no way to reach the officer.
    /// </summary>
    public string? Email { get; set; }
    public string? Phone { get; set; }
    public string? Address { get; set; }

    /// <summary>
    /// Audit fields for edits. By the rule above, these change only before any case references the
    /// row.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[] RowVer { get; set; } = default!;
}
