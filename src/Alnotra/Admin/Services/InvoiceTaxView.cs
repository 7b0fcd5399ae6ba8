using Alnotra.Core.Data.Billing;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Admin.Services;

/// <summary>
/// Everything the staff portal's per-invoice sections need for one billing run:
/// the e-invoice record, whether it can be cancelled, the TDS rows and whether
/// e-invoicing applies.
/// </summary>
public sealed record InvoiceTaxView(EInvoiceRecord? EInvoice, bool CanCancel,
    IReadOnlyList<TdsRow> Tds, bool EInvoiceApplies);
