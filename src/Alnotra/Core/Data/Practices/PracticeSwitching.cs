using System;
using System.Collections.Generic;

namespace Alnotra.Core.Data.Practices
{
    /// <summary>One practice engagement for one solo user.</summary>
    public sealed record PracticeEngagement(
        Guid EngagementId,
        Guid TenantId,
        string Workspace,
        string Status,
        string Level,
        string EffectiveLevel,
        IReadOnlyList<AssignedPerson> Assigned,
        DateTime? StartedAtUtc);

    /// <summary>An assigned person inside a practice engagement, with their level.</summary>
    public sealed record AssignedPerson(Guid UserId, string Name, string Level);

    /// <summary>The active workspace's one engagement, plus its people.</summary>
    public sealed record WorkspaceEngagement(
        EngagementView Engagement,
        IReadOnlyList<WorkspaceEngagementPerson> People);

    /// <summary>One person on the active workspace's engagement, with role,
    /// level and last access.</summary>
    public sealed record WorkspaceEngagementPerson(
        Guid UserId,
        string Name,
        string Role,
        string Level,
        DateTime? LastAccessUtc);

    /// <summary>One engagement-audit log line.</summary>
    public sealed record EngagementAuditLine(
        DateTime AtUtc,
        string Action,
        Guid? EngagementId,
        Guid? PracticeId,
        string? PracticeName,
        Guid? UserId,
        string? Person,
        string? Detail,
        string? IpAddress,
        string? Device);

    /// <summary>Moves a solo user between their practice workspaces.</summary>
    public sealed class PracticeSwitchingService
    {
        /// <summary>
        /// Page size for switching between practices. As a const, its value is copied into each
        /// calling assembly when that assembly is compiled, so a change here reaches other
        /// assemblies only after they are rebuilt.
        /// </summary>
        public const int PageSize = 50;
    }
}
