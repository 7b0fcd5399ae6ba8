/*
 * Maps one staff role's grant of one capability, stamped with when it was granted and by whom.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// Role to capability assignment.
/// </summary>
[Table("StaffRoleCapabilities", Schema = CoreTables.Schema)]
public class StaffRoleCapability
{
    public Guid RoleId { get; set; }

    public string CapabilityCode { get; set; } = null!;

    public DateTime GrantedAtUtc { get; set; }

    /// <summary>
    /// Nullable, so a grant may carry no granting user.
    /// </summary>
    public Guid? GrantedBy { get; set; }
}
