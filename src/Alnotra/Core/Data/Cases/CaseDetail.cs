using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Cases;

/// <summary>
/// The authorised, UI-shaped detail view of a case. Tenancy display names are resolved,
/// SLA states are computed, and every sub-collection is returned already filtered for
/// visibility and ordered.
/// </summary>
public sealed record CaseDetail(
    CaseItem Case,
    string? Category,
    string? Tenant,
    string? Organisation,
    string? Team,
    string? Assignee,
    string? Raiser,
    string? Policy,
    SlaState FirstResponse,
    SlaState Resolution,
    IReadOnlyList<CaseMessageView> Messages,
    IReadOnlyList<CaseEventView> Timeline,
    IReadOnlyList<FollowUpView> FollowUps,
    IReadOnlyList<CaseFileView>? Files = null);

/// <summary>An immutable timeline entry with the actor already resolved to a display name.</summary>
public sealed record CaseEventView(
    CaseEventType Type,
    string? From,
    string? To,
    string? By,
    DateTime AtUtc);

/// <summary>A follow-up tickler with the assignee already resolved to a display name.</summary>
public sealed record FollowUpView(Guid Id, DateTime DueAtUtc, string? Assignee, string? Note, DateTime? CompletedAtUtc);

/// <summary>
/// A file attached to a case. <paramref name="MessageId"/> names the thread
/// message it rides on, which is <c>null</c> for a case-level attachment.
/// </summary>
public sealed record CaseFileView(Guid FileId, string FileName, string ContentType, long SizeBytes, long? MessageId, DateTime UploadedAtUtc);
