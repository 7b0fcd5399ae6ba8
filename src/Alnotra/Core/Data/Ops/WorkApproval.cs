namespace Alnotra.Core.Data.Ops;

using System;
using Alnotra.Core.Data.Entities;

/// <summary>
/// The decision queue, read. An approval request with the requester's and decider's names and whether
/// the current user may decide it: <see cref="CanDecide"/>, and <see cref="WhyNot"/> giving the reason when not.
/// </summary>
public sealed record WorkApproval(
    Guid Id,
    string Action,
    string ActionName,
    string SubjectType,
    string SubjectId,
    string Summary,
    decimal? Amount,
    ApprovalStatus Status,
    Guid RequestedBy,
    string RequestedByName,
    DateTime RequestedAtUtc,
    string? DecidedByName,
    DateTime? DecidedAtUtc,
    string? DecisionNote,
    DateTime ExpiresAtUtc,
    string? Link,                         // inspect the subject before deciding
    bool CanDecide,
    string? WhyNot);
