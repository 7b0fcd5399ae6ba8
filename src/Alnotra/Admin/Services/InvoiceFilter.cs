using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

/// <summary>The restriction set the operator applied — every field optional.</summary>
/// <remarks>
/// Using this in two places — the page and the export — is exactly what keeps an export
/// consistent with the view. The list and the CSV cannot disagree, because
/// the CSV re-issues the page's own query.
/// </remarks>
public sealed record InvoiceFilter(
    /// <summary>The FY window. Null = the operator's configured current FY.</summary>
    string? FinancialYear = null,

    /// <summary>The invoice status to restrict to.</summary>
    InvoiceStatus? Status = null,

    /// <summary>One product's slice.</summary>
    short? ProductId = null,

    /// <summary>One state's slice.</summary>
    short? StateId = null,

    /// <summary>Invoice number or GSTIN fragment.</summary>
    string? Q = null,

    /// <summary>1-based page number.</summary>
    int Page = 1);
