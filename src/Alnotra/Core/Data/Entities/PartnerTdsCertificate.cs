namespace Alnotra.Core.Data.Entities;

// The TDS certificate (e-Form 16A) a partner can download once a statement
// covering that (fy, quarter) has been filed. The table is the source of truth
// for availability; Statements carries a denormalised HasCertificate flag
// maintained by the engine so the partner-list endpoint stays single-read.
public class PartnerTdsCertificate
{
    public Guid Id { get; set; }
    public Guid PartnerId { get; set; }
    /// <summary>
    /// FinancialYear and Quarter together name the filed statement period that this certificate
    /// belongs to.
    /// </summary>
    public short FinancialYear { get; set; }           // start year, e.g. 2025 for FY 2025-26
    public byte Quarter { get; set; }                  // 1..4
    public Guid FileId { get; set; }
    public string CertificateNumber { get; set; } = null!;
    public Guid? UploadedBy { get; set; }
    public DateTime UploadedAtUtc { get; set; }
    /// <summary>
    /// Stays null until the partner downloads the certificate.
    /// </summary>
    public DateTime? DownloadedAtUtc { get; set; }
}
