namespace Alnotra.Messaging.Entities;

/// <summary>Every unit a <see cref="User"/> may act within.</summary>
public class UserUnit
{
    /// <summary>
    /// One row per user and unit, so a user in three units has three rows.
    /// </summary>
    public Guid UserId { get; set; }
    public Guid TenantId { get; set; }
    public Guid UnitId { get; set; }
    public string UnitCode { get; set; } = null!;

    /// <summary>Projected for template/recipient selection.</summary>
    public string? RoleCode { get; set; }
    public string? RoleName { get; set; }
}
