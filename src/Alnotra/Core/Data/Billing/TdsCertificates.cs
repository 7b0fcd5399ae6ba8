using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

/// <summary>What keying a Form 16A certificate into the register needs.</summary>
/// <param name="OrganisationId">The client's organisation book.</param>
/// <param name="InvoiceId">The invoice that carries the certificate, when known.</param>
/// <param name="CertificateNumber">The deductor's certificate number.</param>
/// <param name="DeductorTan">The deductor's TAN.</param>
/// <param name="FinancialYear">The financial year, e.g. "2025-26".</param>
/// <param name="Quarter">The quarter of that year.</param>
/// <param name="Section">The section deducted, e.g. "194C".</param>
/// <param name="Amount">The amount deducted, in rupees.</param>
/// <param name="FileId">The uploaded certificate document.</param>
public sealed record TdsCertificateInput(Guid OrganisationId, Guid? InvoiceId, string CertificateNumber,
    string DeductorTan, string FinancialYear, byte Quarter, string Section, decimal Amount, Guid FileId);

/// <summary>A certificate as the bookkeeper sees it, with the client it belongs to.</summary>
/// <param name="Id">The certificate's id.</param>
/// <param name="OrganisationId">The owning organisation.</param>
/// <param name="Customer">The organisation's name.</param>
/// <param name="OrganisationCode">The short code that reads beside it.</param>
/// <param name="InvoiceId">The carrying invoice, when known.</param>
/// <param name="InvoiceNumber">That invoice's number, when known.</param>
/// <param name="CertificateNumber">The deductor's number.</param>
/// <param name="DeductorTan">The deductor's TAN.</param>
/// <param name="FinancialYear">The financial year.</param>
/// <param name="Quarter">The quarter.</param>
/// <param name="Section">The section deducted.</param>
/// <param name="Amount">The amount deducted, in rupees.</param>
/// <param name="FileId">The uploaded certificate document.</param>
/// <param name="Status">The certificate's review status.</param>
/// <param name="SubmittedAtUtc">When the certificate was recorded (UTC).</param>
/// <param name="DecisionNote">The note given with the decision, if any.</param>
/// <param name="LinkedAmount">The amount of it carried as TdsRow ledger entries.</param>
public sealed record TdsCertificateRow(Guid Id, Guid OrganisationId, string Customer, string OrganisationCode,
    Guid? InvoiceId, string? InvoiceNumber, string CertificateNumber, string DeductorTan, string FinancialYear,
    byte Quarter, string Section, decimal Amount, Guid FileId, TdsCertificateStatus Status,
    DateTime SubmittedAtUtc, string? DecisionNote, decimal LinkedAmount);

/// <summary>A certificate reconciled against its linked ledger entries.</summary>
/// <param name="Entries">The TdsRow ledger entries carrying it.</param>
/// <param name="Recorded">The ledger's sum.</param>
/// <param name="Certificate">The amount the certificate states.</param>
/// <param name="Matches">Whether the two agree.</param>
public sealed record TdsCertificateMatch(IReadOnlyList<TdsRow> Entries, decimal Recorded, decimal Certificate, bool Matches)
{
    /// <summary>The certificate's amount less the ledger's sum.</summary>
    public decimal Difference => Certificate - Recorded;
}
