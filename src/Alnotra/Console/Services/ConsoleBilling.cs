using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Lifecycle;
using Alnotra.Core.Data.Plans;
using Alnotra.Ops.Contracts;

namespace Alnotra.Console.Services;

/// <summary>
/// The workspace's invoices, payments and subscription changes as the
/// organisation sees them. Changing the subscription is quoted before
/// it is applied.
/// </summary>
public sealed class ConsoleBilling
{
    /// <summary>
    /// Quoting and applying a quantity are separate calls. QuoteQuantityAsync goes as a read and
    /// ChangeQuantityAsync as a write, and both send only tenantId and quantity. The change carries
    /// nothing from the quote, so the quantity that was quoted must be passed unchanged for the two
    /// to agree.
    /// </summary>
    private readonly IOpsGateway _gw;
    /// <summary>
    /// The gateway is the only field. CanChange and CanCancel are static and don't touch it, so
    /// they can be used without an instance.
    /// </summary>
    public ConsoleBilling(IOpsGateway gw) { _gw = gw; }

    /// <summary>
    /// The result is a positional tuple of breakdown, subscription, plan and rows, each row being
    /// two strings and five decimals. Nothing is named, so callers read it by position, and any
    /// reorder changes meaning without a compile error. The same type is written twice, once as the
    /// return type and once as CallAsync's type argument, and the two must stay identical.
    /// </summary>
    public Task<System.ValueTuple<PriceBreakdown, Subscription, Plan, IReadOnlyList<System.ValueTuple<string, string, decimal, decimal, decimal, decimal, decimal>>>> BreakdownAsync(ConsoleActor actor, Guid tenantId, CancellationToken ct = default) =>
        _gw.CallAsync<System.ValueTuple<PriceBreakdown, Subscription, Plan, IReadOnlyList<System.ValueTuple<string, string, decimal, decimal, decimal, decimal, decimal>>>>("ConsoleBilling.BreakdownAsync", false, new object?[] { tenantId }, ct);

    /// <summary>The organisation's workspace subscriptions.</summary>
    public Task<IReadOnlyList<WorkspaceSubscription>> WorkspacesAsync(Guid organisationId, CancellationToken ct) =>
        _gw.CallAsync<IReadOnlyList<WorkspaceSubscription>>("ConsoleBilling.WorkspacesAsync", false, Array.Empty<object?>(), ct);

    /// <summary>Quote a quantity before charging.</summary>
    public Task<System.ValueTuple<SubscriptionQuote, string?>> QuoteQuantityAsync(ConsoleActor actor, Guid tenantId, int quantity, CancellationToken ct = default) =>
        _gw.CallAsync<System.ValueTuple<SubscriptionQuote, string?>>("ConsoleBilling.QuoteQuantityAsync", false, new object?[] { tenantId, quantity }, ct);

    /// <summary>Apply a quoted quantity.</summary>
    public Task<ActionResult> ChangeQuantityAsync(ConsoleActor actor, Guid tenantId, int quantity, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("ConsoleBilling.ChangeQuantityAsync", true, new object?[] { tenantId, quantity }, ct);

    /// <summary>
    /// The churn reasons to offer when a workspace's subscription is
    /// cancelled.
    /// </summary>
    public Task<IReadOnlyList<ChurnReasonOption>> CancelReasonsAsync(Guid tenantId, CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyList<ChurnReasonOption>>("ConsoleBilling.CancelReasonsAsync", true, new object?[] { tenantId }, ct);

    /// <summary>
    /// Undo a still-pending subscription instruction.
    /// </summary>
    public Task<ActionResult> ResumeAsync(ConsoleActor actor, Guid tenantId, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("ConsoleBilling.ResumeAsync", true, new object?[] { tenantId }, ct);

    /// <summary>Turn auto-renewal on or off for the tenant.</summary>
    public Task<ActionResult> AutoRenewAsync(ConsoleActor actor, Guid tenantId, bool on, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("ConsoleBilling.AutoRenewAsync", false, new object?[] { tenantId, on }, ct);

    /// <summary>One invoice.</summary>
    public Task<Invoice> InvoiceAsync(Guid organisationId, Guid id, CancellationToken ct) =>
        _gw.CallAsync<Invoice>("ConsoleBilling.InvoiceAsync", false, new object?[] { id }, ct);

    /// <summary>The invoices, optionally of one status.</summary>
    public Task<IReadOnlyList<ConsoleInvoiceRow>> InvoicesAsync(Guid organisationId, InvoiceStatus? status, CancellationToken ct) =>
        _gw.CallAsync<IReadOnlyList<ConsoleInvoiceRow>>("ConsoleBilling.InvoicesAsync", false, new object?[] { status }, ct);

    /// <summary>The invoices a payment settled.</summary>
    public Task<IReadOnlyList<ConsoleReceiptLink>> InvoicesForPaymentAsync(Guid paymentId, CancellationToken ct) =>
        _gw.CallAsync<IReadOnlyList<ConsoleReceiptLink>>("ConsoleBilling.InvoicesForPaymentAsync", false, new object?[] { paymentId }, ct);

    /// <summary>Start paying an invoice, returning to the given address.</summary>
    public Task<System.ValueTuple<string, string>> PayAsync(ConsoleActor actor, Guid invoiceId, string returnUrl, CancellationToken ct) =>
        _gw.CallAsync<System.ValueTuple<string, string>>("ConsoleBilling.PayAsync", true, new object?[] { invoiceId, returnUrl }, ct);

    /// <summary>The outcome of a payment on the payer's return.</summary>
    public Task<System.ValueTuple<PayReturnState, Guid?>> PayReturnAsync(Guid organisationId, Guid invoiceId, Guid enginePaymentId, object pay, CancellationToken ct) =>
        _gw.CallAsync<System.ValueTuple<PayReturnState, Guid?>>("ConsoleBilling.PayReturnAsync", true, new object?[] { invoiceId, enginePaymentId }, ct);

    /// <summary>One payment.</summary>
    public Task<BillingPayment> PaymentAsync(Guid organisationId, Guid paymentId, CancellationToken ct) =>
        _gw.CallAsync<BillingPayment>("ConsoleBilling.PaymentAsync", true, new object?[] { paymentId }, ct);

    /// <summary>The payments.</summary>
    public Task<IReadOnlyList<ConsolePaymentRow>> PaymentsAsync(Guid organisationId, CancellationToken ct) =>
        _gw.CallAsync<IReadOnlyList<ConsolePaymentRow>>("ConsoleBilling.PaymentsAsync", true, Array.Empty<object?>(), ct);

    /// <summary>The receipts of an invoice.</summary>
    public Task<IReadOnlyList<ConsoleReceiptLink>> ReceiptsForInvoiceAsync(Guid organisationId, Guid invoiceId, CancellationToken ct) =>
        _gw.CallAsync<IReadOnlyList<ConsoleReceiptLink>>("ConsoleBilling.ReceiptsForInvoiceAsync", false, new object?[] { invoiceId }, ct);

    /// <summary>The refunds of a payment: amount and date.</summary>
    public Task<IReadOnlyList<System.ValueTuple<decimal, DateTime>>> RefundsForPaymentAsync(Guid paymentId, CancellationToken ct) =>
        _gw.CallAsync<IReadOnlyList<System.ValueTuple<decimal, DateTime>>>("ConsoleBilling.RefundsForPaymentAsync", true, new object?[] { paymentId }, ct);

    /// <summary>Whether the role may change the subscription.</summary>
    public static bool CanChange(string role) =>
        WorkspaceBilling.CanChange(role);

    /// <summary>Whether the role may cancel the subscription.</summary>
    public static bool CanCancel(string role) =>
        WorkspaceBilling.CanCancel(role);
}
