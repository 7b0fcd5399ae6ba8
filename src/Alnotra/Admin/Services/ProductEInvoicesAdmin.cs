/*
 * Lets staff list and manage e-invoice accounts and invoices by forwarding each call to the
 * injected IOpsGateway as "ProductEInvoicesAdmin.<method>". Reads pass false as the gateway flag
 * and changes pass true, and editing rights reuse the role rule in TaxAdmin.
 */
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Billing;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

public sealed class ProductEInvoicesAdmin(IOpsGateway gw)
{
    /// <summary>
    /// Both filters are nullable and are sent as null when not chosen.
    /// </summary>
    public Task<IReadOnlyList<TenantEInvoiceRow>> ListAsync(EInvoiceStatus? status, short? productId, CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<TenantEInvoiceRow>>("ProductEInvoicesAdmin.ListAsync", false, [ status, productId ], ct);

    public Task<IReadOnlyList<TenantEInvoiceAccountView>> ProductAccountsAsync(CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<TenantEInvoiceAccountView>>("ProductEInvoicesAdmin.ProductAccountsAsync", false, [ ], ct);

    public Task<IReadOnlyList<ProductOption>> ProductsAsync(CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<ProductOption>>("ProductEInvoicesAdmin.ProductsAsync", false, [ ], ct);

    public Task<ActionResult> RemoveAccountAsync(StaffActor actor, Guid accountId, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("ProductEInvoicesAdmin.RemoveAccountAsync", true, [ accountId ], ct);

    /// <summary>
    /// Needs both the tenant id and the invoice id, in that order. RetryDueAsync, by contrast,
    /// takes neither and sends an empty array.
    /// </summary>
    public Task<ActionResult> RetryAsync(StaffActor actor, Guid tenantId, Guid id, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("ProductEInvoicesAdmin.RetryAsync", true, [ tenantId, id ], ct);

    public Task<ActionResult> RetryDueAsync(StaffActor actor, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("ProductEInvoicesAdmin.RetryDueAsync", true, [ ], ct);

    public Task<ActionResult> SaveProductAccountAsync(StaffActor actor, short productId, TenantEInvoiceAccountInput input, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("ProductEInvoicesAdmin.SaveProductAccountAsync", true, [ productId, input ], ct);

    public Task<IReadOnlyList<WorkspaceEInvoiceAccountRow>> WorkspaceAccountsAsync(CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<WorkspaceEInvoiceAccountRow>>("ProductEInvoicesAdmin.WorkspaceAccountsAsync", false, [ ], ct);

    /// <summary>
    /// Delegates to TaxAdmin.CanEdit, so changing that rule also changes who may edit here.
    /// </summary>
    public static bool CanEdit(string? role) => TaxAdmin.CanEdit(role);
}
