namespace Alnotra.Core.Data.Entities;

/// <summary>
/// One generated blank-cheque upload file for a payout batch — the admin path artifact handed to our own
/// bank's back office for manual upload to the partner's bank portal. The recipe
/// is fixed by schema 0245: <c>Rows</c> rows plus the → · [n] footer in <c>Rows.Track</c>,
/// the user's chosen <c>PaymentMode</c> verbatim, payment date 3 weekdays ahead,
/// name&lt;=35, credit a/c&lt;=26 (passport widening stacked on 0246), debit the bank
/// account, amount 2-dp, mobile = partner's own phone, Information-1/2 thirty-character
/// INV- wraps, Information-3 the partner's partner code zero-filled to four digits.
/// Only the file bytes themselves are envelope-encrypted (<see cref="ContentEnc"/>,
/// same wrapping as <see cref="PartnerDocument"/>); the small fixed headline columns
/// (BatchId / FormatCode / FileName / GeneratedBy / Sha256) stay plaintext
/// so listings and the tamper-check hash don't need a decrypt. A later
/// payment-status reconciliation (UTR drop-back) will hang off this row — the
/// <see cref="PurgedAtUtc"/> TTL is what it will land against.
/// </summary>
public class BankFile
{
    public Guid Id { get; set; }
    public Guid BatchId { get; set; }                 // PayoutBatch.Id (loose FK)
    public string FormatCode { get; set; } = null!;   // BankCodes.Code
    public string FileName  { get; set; } = null!;    // BatchNumber-formatCode.extension
    /// <summary>
    /// Holds ciphertext only. Listings and the hash check read the plaintext headline columns
    /// instead.
    /// </summary>
    public byte[] ContentEnc { get; set; } = null!;    // envelope-encrypted CSV bytes
    public string Sha256 { get; set; } = null!;        // 64 lowercase hex chars
    public int  LineCount { get; set; }                // detail rows, excludes footer
    public decimal Total { get; set; }
    public Guid GeneratedBy { get; set; }
    public DateTime GeneratedAtUtc { get; set; }
    /// <summary>
    /// Worked example: a file generated at time T with the default TTL expires at T + 90 days.
    /// </summary>
    public DateTime ExpiresAtUtc { get; set; }         // GeneratedAtUtc + the configured TTL (default 90d)
    /// <summary>
    /// Advanced on every download together with LastDownloadedAtUtc.
    /// </summary>
    public int  DownloadCount { get; set; }
    public DateTime? LastDownloadedAtUtc { get; set; }
    /// <summary>
    /// Null while the bytes are still held. It is set once the file is purged after ExpiresAtUtc.
    /// </summary>
    public DateTime? PurgedAtUtc { get; set; }
}
