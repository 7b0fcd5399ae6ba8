namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A destructive action someone proposed, which a different operator must approve before it runs. The
/// payload is frozen at submission so the approver signs exactly what was proposed.
/// </summary>
public class ApprovalRequest
{
    public Guid Id { get; set; }
    public string Action { get; set; } = null!;
    public string SubjectType { get; set; } = null!;
    public string SubjectId { get; set; } = null!;
    public short? ProductId { get; set; }
    public string Summary { get; set; } = null!;
    public string PayloadJson { get; set; } = null!;
    /// <summary>
    /// The amount is optional and stays null for a proposed action that carries none.
    /// </summary>
    public decimal? Amount { get; set; }

    /// <summary>
    /// A new request starts Pending, so one built without setting Status still waits for a
    /// decision.
    /// </summary>
    public ApprovalStatus Status { get; set; } = ApprovalStatus.Pending;

    public Guid RequestedBy { get; set; }
    public DateTime RequestedAtUtc { get; set; }
    /// <summary>
    /// The decision fields are nullable because a pending request has no decider or decision time
    /// yet.
    /// </summary>
    public Guid? DecidedBy { get; set; }
    public DateTime? DecidedAtUtc { get; set; }
    public string? DecisionNote { get; set; }
    public DateTime ExpiresAtUtc { get; set; }
    public DateTime? UsedAtUtc { get; set; }

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[] RowVer { get; set; } = null!;
}
