namespace Alnotra.Messaging.Entities;

/// <summary>Projected <c>common.User</c> for template/failover scope — see <see cref="UserUnit"/>.</summary>
public class User
{
    public Guid UserId { get; set; }
    public Guid TenantId { get; set; }
    public string FullName { get; set; } = null!;
    public string Email { get; set; } = null!;
    public string? PhoneNumber { get; set; }
    public bool IsActive { get; set; }
    public string RoleCode { get; set; } = null!;
    public string RoleName { get; set; } = null!;
    /// <summary>
    /// Only consulted when AllUnits is false. AllUnits defaults to true, so a projection that never
    /// sets it grants every unit.
    /// </summary>
    public long? OutletId { get; set; }

    /// <summary>Every unit of the tenant when true; exactly <c>OutletId</c> when false.</summary>
    public bool AllUnits { get; set; } = true;
}
