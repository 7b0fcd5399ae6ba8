using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Entities;

// ───────────────────────── PayoutInvoice (26d) ─────────────────────────
// Partner-uploaded GST invoice slot for one payout. 1:1 with Payouts —
// the partner submits one invoice per payout; reject-and-replace is the
// supported way to correct mistakes.
//
// Tax is carried as three buckets (CGST / SGST / IGST) to match the
// standard Indian GST invoice format. GstAmount on the Payouts row is
// the sum of these three columns at the time of invoice save; the
// downstream payout lifecycle (calc gst → mark paid) is unchanged.

public class PayoutInvoice
{
    public Guid Id { get; set; }
    /// <summary>
    /// One invoice per payout, so a corrected invoice replaces this row instead of sitting beside
    /// it.
    /// </summary>
    public Guid PayoutId { get; set; }
    public Guid PartnerId { get; set; }                  // denormalized — list-query without join through Payouts
    public Guid FileId { get; set; }                     // FileRecords.Id

    public string InvoiceNumber { get; set; } = null!;
    public DateOnly InvoiceDate { get; set; }
    public string? Gstin { get; set; }

    public decimal TaxableValue { get; set; }
    /// <summary>
    /// The payout's GstAmount is the sum of the three tax columns; for example 900 + 900 + 0 gives
    /// 1,800.
    /// </summary>
    public decimal Cgst { get; set; }
    public decimal Sgst { get; set; }
    public decimal Igst { get; set; }
    public decimal Total { get; set; }

    public PayoutInvoiceStatus Status { get; set; } = PayoutInvoiceStatus.Pending;
    public string? Note { get; set; }

    public Guid? UploadedBy { get; set; }
    /// <summary>
    /// This is also where the 24-month ITC age-out is counted from.
    /// </summary>
    public DateTime UploadedAtUtc { get; set; }
    public Guid? VerifiedBy { get; set; }
    public DateTime? VerifiedAtUtc { get; set; }

    // ─── ITC claim-tracking ───
    // GSTR-1 / GSTR-3B claim period in YYYYMM. Both nullable: only stamped
    // on a verified invoice when the finance user clicks "Mark claimed" in
    // the period reconcile worklist. NULL until then; a column present but
    // unsettled means the invoice is Verified+present but not yet reconciled.
    // ITC age-out reporting (>24 months unclaimed → ineligible) is computed
    // from UploadedAtUtc, never stored here.
    public string? ItcPeriod { get; set; }
    /// <summary>
    /// Stamped together with ItcPeriod and ItcClaimedBy. An invoice uploaded more than 24 months
    /// earlier and still unclaimed is reported as ineligible.
    /// </summary>
    public DateTime? ItcClaimedAtUtc { get; set; }
    public Guid? ItcClaimedBy { get; set; }

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[]? RowVer { get; set; }
}
