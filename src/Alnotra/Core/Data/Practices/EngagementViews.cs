/*
 * Defines two immutable records that carry engagement and staff-assignment data as flat views.
 */
#region Using Directives

using System;

#endregion

namespace Alnotra.Core.Data.Practices;

/// <summary>
/// Status, Level and RequestedSide are plain strings, so nothing here limits their values.
/// </summary>
public sealed record EngagementView(
   Guid Id,
   Guid PracticeId,
   string PracticeName,
   string? PracticeCode,
   bool PracticeVerified,
   Guid TenantId,
   string Workspace,
   string Product,
   string Status,
   string Level,
   string LevelName,
   string RequestedSide,
   Guid? RequestedBy,
   string? Message,
   Guid? ApprovedBy,
   DateTime? StartedAtUtc,
   DateTime? EndedAtUtc,
   Guid? EndedBy,
   string? EndReason,
   DateTime CreatedAtUtc
);

/// <summary>
/// As a record, two views with equal fields compare equal.
/// </summary>
public sealed record AssignmentView(
   Guid EngagementId,
   Guid TenantId,
   Guid UserId,
   string? Name,
   string Level,
   Guid? AssignedBy,
   DateTime AssignedAtUtc
);
