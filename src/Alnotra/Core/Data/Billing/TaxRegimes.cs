/*
 * Defines records for a tax regime row with its document numbering series and for regime input,
 * and names the regime codes treated as computed.
 */
using System;
using System.Collections.Generic;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

public sealed record RegimeSeries(
    BillingDocumentType DocumentType,
    string FinancialYear,
    string Prefix,
    int NextNumber);

public sealed record TaxRegimeRow(
    TaxRegime Regime,
    bool Computed,
    IReadOnlyList<RegimeSeries> Series);

public sealed record TaxRegimeInput(
    string Code,
    string CountryCode,
    string Name,
    string TaxIdLabel,
    string? TaxId,
    string? Region,
    string? ServiceCode,
    decimal StandardRatePercent,
    string? InvoicePrefix,
    string? Notes);

public static class TaxRegimes
{
    public const string IndiaGst = "IN-GST";

    /// <summary>
    /// Ordinal comparison means a code must match in exact case; IndiaGst is the only member.
    /// </summary>
    public static readonly IReadOnlySet<string> Computed
        = new HashSet<string>(StringComparer.Ordinal) { IndiaGst };
}
