using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Billing;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Admin.Services;

/// <summary>A manual proforma/invoice surface's editable entry — one line item at a time.</summary>
public sealed class ManualInvoiceForm
{
    public string Organisation { get; set; } = string.Empty;

    public string Description { get; set; } = string.Empty;

    public string? Sac { get; set; }

    /// <summary>
    /// Starts at one rather than the decimal default of zero, so a new line covers a single unit
    /// until edited.
    /// </summary>
    public decimal Quantity { get; set; } = 1m;

    public decimal Rate { get; set; }

    public string? Notes { get; set; }
}

/// <summary>A recorded receipt, flat — money received off the books.</summary>
public sealed class ManualPaymentForm
{
    /// <summary>
    /// Preselects bank transfer, so a receipt saved without touching the method is recorded as one.
    /// </summary>
    public BillingPaymentMethod Method { get; set; } = BillingPaymentMethod.BankTransfer;

    public decimal Amount { get; set; }

    public string? Reference { get; set; }

    /// <summary>
    /// Stays null until a date is chosen; no default date is filled in.
    /// </summary>
    public DateOnly? PaidOn { get; set; }
}

/// <summary>
/// Everything the invoice page renders from one ledger invoice: the header and its lines, the posted
/// document as it was served (null for an invoice that predates the snapshot), the workspace's code
/// and company name, the credit notes already written against it, and what's still creditable.
/// </summary>
public sealed record InvoiceDetail(
    Invoice Invoice,
    InvoiceDocument? Document,
    string OrganisationCode,
    string Workspace,
    IReadOnlyList<CreditNoteListRow> CreditNotes,
    decimal Creditable);
