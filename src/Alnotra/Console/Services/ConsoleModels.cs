using Alnotra.Core.Data.Billing;
using Enums = Alnotra.Core.Common.Enums;

namespace Alnotra.Console.Services;

// One receipt on the books — what a lookup links back to. Its Id opens the workspace's
// billing/receipts/printed/{id} print view.
public sealed record ConsoleReceiptLink(Guid Id, string Number);

// One payment & receipt — a payment, the receipt it was issued as, and the invoices it settled.
// The receipt may go unissued (it is raised on demand), in which case ReceiptNumber is null.
public sealed record ConsolePaymentRow(
    Guid Id,
    DateTime? PaidAtUtc,
    decimal Amount,
    Enums.BillingGateway Gateway,
    Enums.BillingPaymentMethod? Method,
    string? Reference,
    string? ReceiptNumber,
    IReadOnlyList<string> Invoices);

// A tenant's e-invoicing gateway credentials (NIC's EInvoicing API): which legal-entity profile the
// account is bound to — its username and reference id show, its password never does (a secret),
// though the page does say whether one is set — the account's environment and state, plus the
// workspace's own recent submissions.
public sealed record WorkspaceEInvoicing(
    Guid TenantId,
    string Name,
    string? ProductName,
    string? Gstin,
    bool ProductHasConnection,
    IReadOnlyList<TenantEInvoiceAccountView> Accounts,
    IReadOnlyList<TenantEInvoiceView> Recent);

// A workspace on the cross-pilot inbox's workspace-scope index — the workspaces an operator can
// read an inbox in, with the operator's own unread count there (see InboxAdminService.WorkspacesAsync).
public sealed record InboxWorkspace(Guid TenantId, string Name, string ProductName, int Unread);

// A workspace available to a cross-pilot messaging action — the workspaces an operator can start
// a conversation in or broadcast to, with the workspace's own product and timezone
// (see MessagingAdminService).
public sealed record MessagingWorkspace(
    Guid TenantId,
    string Name,
    short ProductId,
    string ProductName,
    string TimeZone);
