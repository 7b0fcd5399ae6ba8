using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Entities;

// ───────────────────────── PartnerDocument (26d) ─────────────────────────
// Per-partner compliance document row. Replaces the Partners.AgreementFileId
// single-document pattern with a flexible multi-document table.
//
// One row per (partner, doc_type, upload submission); verification is
// per-row via the Status transition. A partner can have multiple rows of
// the same DocType over time (e.g. resubmission after a rejection).

public class PartnerDocument
{
    public Guid Id { get; set; }
    public Guid PartnerId { get; set; }

    /// <summary>
    /// Older submissions stay as rows, so a partner's current document of a type is the latest row
    /// with that DocType.
    /// </summary>
    public PartnerDocumentType DocType { get; set; }
    /// <summary>
    /// Each resubmission brings a new row and file. A rejected row is kept as history and is not
    /// overwritten.
    /// </summary>
    public Guid FileId { get; set; }                      // FileRecords.Id
    public string? DocNumber { get; set; }                // PAN / GSTIN / etc.

    public PartnerDocumentStatus Status { get; set; } = PartnerDocumentStatus.Pending;
    public string? Note { get; set; }                     // rejection reason etc.

    public Guid? UploadedBy { get; set; }
    public DateTime UploadedAtUtc { get; set; }
    /// <summary>
    /// VerifiedBy and VerifiedAtUtc are stamped by the Status transition that decides this row.
    /// </summary>
    public Guid? VerifiedBy { get; set; }
    public DateTime? VerifiedAtUtc { get; set; }

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[]? RowVer { get; set; }
}
