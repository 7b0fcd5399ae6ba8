/*
 * Converts between partner membership role ids and the lowercase role keys owner, manager and
 * agent, gives their display names and marks which roles run the team. Two records carry a member
 * row and an invitation row.
 */
using System;
using Alnotra.Core.Common;
using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Partners;

/// <summary>
/// Which role a partner-side membership plays, keyed to its role id.
/// </summary>
public static class PartnerRoles
{
    /// <summary>Owns the company.</summary>
    public static readonly Guid OwnerRoleId = SystemRoles.PartnerPartnerOwner;
    /// <summary>Runs the team.</summary>
    public static readonly Guid ManagerRoleId = new("c42a0b5e-7d1f-5c3a-9e42-0a1b2c3d4e5f");
    /// <summary>The sales side.</summary>
    public static readonly Guid AgentRoleId = SystemRoles.PartnerPartnerStaff;

    public const string Owner = "owner";
    public const string Manager = "manager";
    public const string Agent = "agent";

    /// <summary>
    /// The isOwner flag wins over any role id, and an unrecognised id gives null.
    /// </summary>
    public static string? FromRoleId(Guid roleId, bool isOwner) =>
        isOwner || roleId == OwnerRoleId ? Owner : roleId == ManagerRoleId ? Manager : roleId == AgentRoleId ? Agent : null;
    /// <summary>
    /// Unknown keys give null. The owner key always maps back to OwnerRoleId.
    /// </summary>
    public static Guid? RoleId(string role) => role switch { Owner => OwnerRoleId, Manager => ManagerRoleId, Agent => AgentRoleId, _ => null };
    /// <summary>
    /// An unknown key is shown as it stands, and a null key falls to the default arm and gives "".
    /// </summary>
    public static string Name(string role) => role switch { Owner => "Owner", Manager => "Manager", Agent => "Agent", _ => role ?? "" };

    /// <summary>True for the two roles who run the team.</summary>
    public static bool RunsTeam(string role) => role is Owner or Manager;
}

/// <summary>
/// HasTotp defaults to false and LastLoginAtUtc to null, so callers without those facts can omit
/// them.
/// </summary>
public sealed record PartnerMember(Guid MembershipId, Guid UserId, string Name, string? Phone, string? Email, string Role, MembershipStatus Status, DateTime? JoinedAtUtc, int Clients, bool HasTotp = false, DateTime? LastLoginAtUtc = null);
public sealed record PartnerInvite(Guid Id, string Name, string Phone, string Email, string Role, DateTime ExpiresAtUtc, InvitationStatus Status);
