using Alnotra.Core.Common;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Tenancy;

/// <summary>
/// Units nested inside an organisation, and who reaches them: the shared
/// rules for unit codes, the roles held at a unit, and how those roles rank.</summary>
public sealed class WorkspaceUnitService
{
    /// <summary>
    /// The event name for an access change every live session carrying a
    /// member must pick up.</summary>
    public const string AccessChangedEvent = "access.changed";

    /// <summary>The most units one organisation may hold.</summary>
    public const int MaxUnitsPerWorkspace = 500;

    /// <summary>
    /// A unit code is 1–40 characters of ASCII letters, digits, dashes, dots
    /// and underscores.</summary>
    public static bool IsValidCode(string? code)
    {
        if (code is null) return false;
        var length = code.Length;
        // Zero-length codes fail here, and 40 is the inclusive upper bound.
        if (length <= 0 || length > 40) return false;
        // This rejects non-ASCII letters such as 'é' and whitespace. An empty code never reaches
        // this check.
        return code.All(c => char.IsAsciiLetterOrDigit(c) || c is '-' or '.' or '_');
    }

    /// <summary>
    /// The roles each member holds at one unit, with their rank. A member
    /// restricted to other units holds nothing here.</summary>
    private static IEnumerable<(Guid RoleId, int Rank)> RolesAt(
        Guid unitId,
        IReadOnlyList<Membership> memberships,
        IReadOnlyList<MembershipUnit> rows,
        ILookup<Guid, Guid> extras)
    {
        foreach (var m in memberships)
        {
            // These are the member's unit rows, across all units.
            var own = rows.Where(r => r.MembershipId == m.Id).ToList();
            // Owners keep their base role at every unit, even when unit rows exist for them.
            bool pinnedAll = m.IsOwner || m.RoleId == SystemRoles.TenantOwner;

            // Fallback path (no tenant, pinned, or no grants): the real base
            // role, plus any side roles, at every unit.
            if (m.TenantId is null || pinnedAll || own.Count == 0)
            {
                yield return (m.RoleId, Rank(m.RoleId, unitSpecific: false));

                // Side roles count as held too, so a member whose only hold
                // there is a side role still reaches the unit.
                foreach (var extra in extras[m.Id])
                    yield return (extra, Rank(extra, unitSpecific: false));
                continue;
            }

            // If a member has more than one row for this unit, only the first one counts.
            var grant = own.FirstOrDefault(r => r.UnitId == unitId);
            // A member with grants, none of them at this unit, holds nothing here.
            if (grant is null) continue;

            if (grant.RoleId is { } roleId)
            {
                // A grant naming a role ranks as unit-specific (2) unless that role is owner or
                // admin.
                yield return (roleId, Rank(roleId, unitSpecific: true));
            }
            else
            {
                // A grant with no role carries the base role and side roles to this unit only.
                yield return (m.RoleId, Rank(m.RoleId, unitSpecific: false));
                foreach (var extra in extras[m.Id])
                    yield return (extra, Rank(extra, unitSpecific: false));
            }
        }
    }

    // Rank ordering: owner → 4, admin → 3, unit-specific grant → 2,
    // any other role → 1.
    private static int Rank(Guid roleId, bool unitSpecific)
    {
        // Owner and admin are checked before unitSpecific so that they always rank 4 and 3.
        if (roleId == SystemRoles.TenantOwner) return 4;
        if (roleId == SystemRoles.TenantAdmin) return 3;
        return unitSpecific ? 2 : 1;
    }
}
