/*
 * Holds one unit's identifier, owning tenant, code, display name and active flag, with no logic of
 * its own.
 */
namespace Alnotra.Messaging.Entities;

/// <summary>Projected <c>common.Organisation_Unit</c>.</summary>
public class WorkspaceUnit
{
    public Guid UnitId { get; set; }
    public Guid TenantId { get; set; }
    public string UnitCode { get; set; } = null!;
    public string Name { get; set; } = null!;
    public bool IsActive { get; set; }
}
