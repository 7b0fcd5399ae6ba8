using System;
using System.Collections.Generic;
using Alnotra.Core.Common.Enums;

namespace Alnotra.Console.Services
{
    /// <summary>
    /// One membership of a person: where it is, under which workspace, with which
    /// role and in which state, plus the units it belongs to.
    /// </summary>
    public sealed record PersonAccess(
        Guid MembershipId,
        Guid? TenantId,
        string? Workspace,
        string? RoleCode,
        string? RoleName,
        MembershipStatus Status,
        IReadOnlyList<PersonUnit>? Units = null,
        IReadOnlyList<(string? Code, string? Name)>? ExtraRoles = null,
        string? DisplayName = null,
        DateTime? SuspendedAtUtc = null,
        string? SuspendReason = null);

    /// <summary>
    /// A business unit of a membership, with the role held in it.
    /// </summary>
    public sealed record PersonUnit(Guid UnitId, string? Code, string? Name, Guid? RoleId, string? RoleCode, string? RoleName, bool IsHome = false);

    /// <summary>A business unit of a tenant, as offered for selection.</summary>
    public sealed record UnitOption(Guid Id, Guid TenantId, string? Code, string Name, string Kind);

    /// <summary>
    /// An invitation to a tenant that has not been accepted yet.
    /// </summary>
    public sealed record PendingInvitation(
        Guid Id,
        Guid TenantId,
        string Workspace,
        string FullName,
        string Phone,
        string Email,
        string Role,
        DateTime ExpiresAtUtc,
        DateTime CreatedAtUtc);
}
