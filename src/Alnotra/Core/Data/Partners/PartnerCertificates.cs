using System;
using System.Collections.Generic;
using System.Linq;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Partners;

// A partner's quarter: payment totals with the certificate alongside
public sealed record PartnerTdsQuarter(
    short FinancialYear,
    byte Quarter,
    decimal Amount,
    decimal Tds,
    TdsCertificateRow? Certificate)
{
    /// <summary>
    /// Shows the year as a two-digit span: 2024 with quarter 3 gives "FY 2024-25 Q3", and 2099
    /// wraps to "FY 2099-00".
    /// </summary>
    public string Label => $"FY {FinancialYear}-{(FinancialYear + 1) % 100:00} Q{Quarter}";
}

// The 16A aggregate: deductee and challan lines for one partner and quarter
public sealed record Form16A(
    string Number,
    TdsDeductor Deductor,
    Guid PartnerId, string Partner, string PartnerCode, string Pan,
    short FinancialYear, byte Quarter,
    DateOnly From, DateOnly To,
    IReadOnlyList<(TdsDeductee Deductee, TdsChallan Challan)> Lines,
    bool TracesIssued)
{
    /// <summary>
    /// Totals come only from the deductee side and are re-summed on each read. They are zero when
    /// there are no lines.
    /// </summary>
    public decimal Amount => Lines.Sum(l => l.Deductee.Amount);
    public decimal Tds => Lines.Sum(l => l.Deductee.Tds);
}

// A stored certificate file for a partner's quarter
public sealed record TdsCertificateRow(
    Guid Id, Guid PartnerId, short FinancialYear, byte Quarter,
    Guid FileId, string FileName,
    string Number, DateTime UploadedAtUtc,
    DateTime? DownloadedAtUtc);
