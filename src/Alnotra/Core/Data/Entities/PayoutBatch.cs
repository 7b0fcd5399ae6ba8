using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Entities;

// ───────────────────────── PayoutBatch (26c) ─────────────────────────
// Monthly bulk run over a period. Build → Submit (Approvals module decides)
// → on Approved: Mark Paid (transitions to PAID). The approval is on the
// BATCH not its individual payouts, so a one-batch-N-payouts approval flow
// is the natural fit. Build → Draft → Submit happens first; the batch's
// persisted status only goes PendingApproval onwards on Submit.
//
// CHECK (chk_payoutbatches_period) — PeriodFrom < PeriodTo.
// Indexed UK on Number for the human-readable batch identifier.

public class PayoutBatch
{
    public Guid Id { get; set; }
    public string Number { get; set; } = null!;          // "PAYOUT-2026-06-001"
    /// <summary>
    /// PeriodFrom must be strictly before PeriodTo, so a period that starts and ends on the same
    /// day is rejected.
    /// </summary>
    public DateOnly PeriodFrom { get; set; }
    public DateOnly PeriodTo { get; set; }

    public PayoutBatchStatus Status { get; set; } = PayoutBatchStatus.Draft;

    /// <summary>
    /// These counts and totals are cached over the batch's payouts. Rebuild them whenever that set
    /// changes, or listings disagree with the payouts.
    /// </summary>
    public int PayoutCount { get; set; }
    public decimal GrossTotal { get; set; }
    public decimal GstTotal { get; set; }
    public decimal TdsTotal { get; set; }
    public decimal NetTotal { get; set; }

    public Guid? ApprovalRequestId { get; set; }   // ApprovalRequests.Id (loose FK)
    /// <summary>
    /// Both stay null while the batch is still Draft or awaiting approval.
    /// </summary>
    public DateTime? ApprovedAtUtc { get; set; }
    public DateTime? PaidAtUtc { get; set; }
    public string? CancelledReason { get; set; }

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[]? RowVer { get; set; }
}
