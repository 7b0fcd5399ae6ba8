namespace Alnotra.Core.Data.Tenancy;

/// <summary>Number of members in use against the organisation's member limit.</summary>
public sealed record StaffUserCap(int Used, long? Limit)
{
    /// <summary>True when a limit is set and <c>Used</c> has reached it.</summary>
    public bool Reached => Limit is { } limit && Used >= limit;
}

/// <summary>
/// Role is a single string kept beside the Roles list, and each entry in that list has its own
/// primary flag.
/// </summary>
public sealed record MemberRolesView(
    Guid TenantId, Guid UserId, string Role, IReadOnlyList<MemberRoleView> Roles);

/// <summary>One member role: the code, its name and the primary flag.</summary>
public sealed record MemberRoleView(string Code, string Name, bool Primary);
