using Alnotra.Core.Data.Billing;

namespace Alnotra.Core.Data.Billing;

/// <summary>A TDS certificate entry — one deduction and how much of it a customer is yet to honour with a law certificate under s.203.</summary>
public sealed record TdsRow(
    Guid Id,
    Guid InvoiceId,
    string InvoiceNumber,
    Guid OrganisationId,
    string Customer,
    string OrganisationCode,
    string? CustomerGstin,
    string Section,
    decimal RatePercent,
    decimal Amount,
    DateOnly DeductedOn,
    string FinancialYear,
    byte Quarter,
    string? CertificateNumber,
    DateOnly? CertificateReceivedOn,
    DateTime? ReversedAtUtc,
    decimal CashReceived = 0m,
    DateTime? LastPaidAtUtc = null);

/// <summary>One customer's certificate position for a quarter — what Form 26Q files on, and where any gap is.</summary>
public sealed record TdsCustomerTotal(
    Guid OrganisationId,
    string Customer,
    string OrganisationCode,
    string FinancialYear,
    byte Quarter,
    int Entries,
    decimal Deducted,
    decimal CertificateReceived,
    decimal Awaiting);

/// <summary>
/// TDS deducted in a quarter and the certificates chased — the certificate ledger, by whom, and the Form 26Q filing view.
///
/// Deducted, certificate received and awaiting are kept apart: a deduction is a real liability whatever the certificate does, and
/// counting certificates as money would strand a real 26Q figure for want of paperwork.
/// </summary>
public sealed record TdsReport(
    string FinancialYear,
    byte? Quarter,
    IReadOnlyList<TdsCustomerTotal> ByCustomer,
    IReadOnlyList<TdsRow> Entries)
{
    /// <summary>
    /// Totals come only from ByCustomer, never from Entries, so the headline figures always match
    /// the per-customer table whatever Entries holds. Each read sums again, and an empty list gives
    /// 0.
    /// </summary>
    public decimal Deducted => ByCustomer.Sum(x => x.Deducted);

    public decimal CertificateReceived => ByCustomer.Sum(x => x.CertificateReceived);

    /// <summary>
    /// Summed from each customer's own Awaiting rather than worked out here as Deducted minus
    /// CertificateReceived, e.g. customers awaiting 1,500 and 0 give 1,500.
    /// </summary>
    public decimal Awaiting => ByCustomer.Sum(x => x.Awaiting);
}
