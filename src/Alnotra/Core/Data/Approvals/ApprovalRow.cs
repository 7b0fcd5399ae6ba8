using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Approvals
{
    /// <summary>One row as an approver sees it. Plain values only, never an entity.</summary>
    public sealed record ApprovalRow(
        Guid Id, string Action, string SubjectType, string SubjectId, short? ProductId, string Summary,
        decimal? Amount, ApprovalStatus Status, Guid RequestedBy, DateTime RequestedAtUtc,
        Guid? DecidedBy, DateTime? DecidedAtUtc, string? DecisionNote, DateTime ExpiresAtUtc);
}
