namespace Alnotra.Core.Data.Entities;

/// <summary>
/// Limits a membership to one workspace unit, optionally with a role of its own there; a null
/// RoleId carries the member's base role to the unit.
/// </summary>
public class MembershipUnit
{
    public Guid MembershipId { get; set; }
    public Guid UnitId { get; set; }
    public Guid? RoleId { get; set; }
}
