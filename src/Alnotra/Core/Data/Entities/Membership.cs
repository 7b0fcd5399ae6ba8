namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A user's seat in an organisation, and in one of its tenants when TenantId is set.
/// </summary>
public class Membership
{
    public Guid Id { get; set; }
    public Guid? TenantId { get; set; }
    public Guid RoleId { get; set; }

    /// <summary>An owner keeps the base role at every unit.</summary>
    public bool IsOwner { get; set; }
}
