using System.Security.Claims;

namespace Alnotra.Core.Data.Tenancy;

/// <summary>
/// Who is acting inside a workspace — the ONE place this is decided. The role
/// ladder comes from the team-management slice (owner &gt; admin &gt; finance &gt; member),
/// never a boolean the UI invented. `Roles` is every role held here (the catalogue
/// lets a member hold more than one); `Permissions` is that set resolved to their atoms.
/// </summary>
public sealed record WorkspaceActor(
    Guid UserId,
    Guid TenantId,
    string Role,
    IReadOnlyList<string> Roles,
    IReadOnlySet<string> Permissions,
    bool OrganisationOwner)
{
    /// <summary>
    /// Checks only the primary Role; an owner role present only in Roles, or OrganisationOwner
    /// alone, does not make this true.
    /// </summary>
    public bool IsOwner => Role == WorkspaceActors.Owner;
}

/// <summary>
/// Which slice of the workspace someone may act on — owner, admin, finance, any member —
/// so every action that needs more than membership asks the SAME question instead
/// of inventing a boolean of its own.
/// </summary>
public sealed record ActorGateRule(IReadOnlyList<string> Roles, string? Permission, string Message);

/// <summary>
/// Role and permission strings match exactly and case-sensitively, so "Owner" ranks 0, the same as
/// an unknown role.
/// </summary>
public static class WorkspaceActors
{
    public const string Owner = "owner", Admin = "admin", Finance = "finance", Member = "member";

    public const string MembersManage = "members.manage";
    public const string BillingManage = "billing.manage";
    public const string EngagementsManage = "workspace.engagements.manage";

    /// <summary>
    /// Where a role sits on the ladder: owner highest, an unknown role lowest.
    /// </summary>
    public static int Rank(string role) => role switch
    {
        Owner => 4,
        Admin => 3,
        Finance => 2,
        Member => 1,
        _ => 0,
    };

    /// <summary>
    /// The workspace permissions the owner can allow people — only these CORE permission domains
    /// are switchable.
    /// </summary>
    public static readonly IReadOnlyList<string> CorePermissions =
    [
        MembersManage,
        BillingManage,
        EngagementsManage,
    ];

    /// <summary>
    /// An empty role list and a null permission, so this rule asks nothing beyond workspace
    /// membership.
    /// </summary>
    public static readonly ActorGateRule AnyMember
        = new([], null, "Only the workspace's people can do this.");

    /// <summary>
    /// Team management asks "is this person allowed to change who else is here". The owner or an
    /// admin may, as may anyone holding the members permission.
    /// </summary>
    public static readonly ActorGateRule People
        = new([Owner, Admin], MembersManage,
            "Only the owner or an admin can manage people and roles.");

    /// <summary>
    /// Admin is not listed, so an admin passes only by holding billing.manage, despite ranking
    /// above finance.
    /// </summary>
    public static readonly ActorGateRule Billing
        = new([Owner, Finance], BillingManage,
            "Only the owner or finance can change plans and pay for them.");

    /// <summary>
    /// The engagement request is the privacy control. The owner decides it, or someone the
    /// owner granted the engagements permission.
    /// </summary>
    public static readonly ActorGateRule Engagements
        = new([Owner], EngagementsManage,
            "Only the owner, or someone the owner allowed, can decide which accountants have access.");

    /// <summary>
    /// No permission can stand in for the owner role here, unlike Engagements.
    /// </summary>
    public static readonly ActorGateRule OwnerOnly
        = new([Owner], null, "Only the owner can do this.");
}
