namespace Alnotra.Core.Data.Tenancy;

/// <summary>One row of the Workspace units grid: a unit in the organisation,
/// its code, kind, and order. IsActive is the unit's own toggle; a retired
/// unit stays here so history still names it.</summary>
public sealed record WorkspaceUnitView(
    Guid Id,
    string Code,
    string Name,
    string? Kind,
    bool IsActive,
    int SortOrder);

/// <summary>The Create/Update payload for a unit.</summary>
public sealed record WorkspaceUnitInput(
    string Name,
    string? Kind = null,
    bool? IsActive = null,
    int? SortOrder = null);

/// <summary>One unit grant in a member's save — the unit's code, the role the
/// person fills there, and whether the grant is requested as the member's
/// home organisation.</summary>
public sealed record UnitGrant(
    string Code,
    string? Role = null,
    bool IsHome = false);

/// <summary>One role a person holds at one unit.</summary>
public sealed record UnitRoleView(
    string Code,
    string Name,
    string Kind,
    string Role,            // role id
    string RoleName);

/// <summary>What units a person reaches. AllUnits is the common answer; a
/// restricted set lists its units and the role at each. HomeUnit is the code
/// of the unit held as the member's home organisation, when there is one.</summary>
public sealed record UnitAccessView(
    Guid TenantId,
    Guid UserId,
    bool AllUnits,
    IReadOnlyList<UnitRoleView> Units,
    string? HomeUnit = null);
