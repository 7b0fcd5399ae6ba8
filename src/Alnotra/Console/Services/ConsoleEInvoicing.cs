using System;
using System.Threading;
using System.Threading.Tasks;
using Alnotra.Core.Data.Billing;
using Alnotra.Ops.Contracts;

namespace Alnotra.Console.Services;

/// <summary>The workspace's e-invoicing accounts: read, save, remove and
/// retry a delivery, and who may edit.</summary>
public sealed class ConsoleEInvoicing
{
    /// <summary>
    /// Each call sends tenantId first, then the account or delivery id, under a
    /// "ConsoleEInvoicing.Method" key. GetAsync goes as a read and the rest go as writes.
    /// </summary>
    private readonly IOpsGateway _gw;
    /// <summary>
    /// CanEdit matches the exact strings "owner" and "finance", so "Owner" and null both return
    /// false.
    /// </summary>
    public ConsoleEInvoicing(IOpsGateway gw) => _gw = gw;

    /// <summary>The workspace's e-invoicing accounts.</summary>
    public Task<WorkspaceEInvoicing> GetAsync(ConsoleActor actor, Guid tenantId, CancellationToken ct) =>
        _gw.CallAsync<WorkspaceEInvoicing>("ConsoleEInvoicing.GetAsync", false, new object?[] { tenantId }, ct);

    /// <summary>Save an account.</summary>
    public Task<ActionResult> SaveAsync(ConsoleActor actor, Guid tenantId, TenantEInvoiceAccountInput input, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>("ConsoleEInvoicing.SaveAsync", true, new object?[] { tenantId, input }, ct);

    /// <summary>Remove an account.</summary>
    public Task<ActionResult> RemoveAsync(ConsoleActor actor, Guid tenantId, Guid accountId, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>("ConsoleEInvoicing.RemoveAsync", true, new object?[] { tenantId, accountId }, ct);

    /// <summary>Retry a delivery.</summary>
    public Task<ActionResult> RetryAsync(ConsoleActor actor, Guid tenantId, Guid id, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>("ConsoleEInvoicing.RetryAsync", true, new object?[] { tenantId, id }, ct);

    /// <summary>Whether the role may save and remove: the owner and
    /// finance roles.</summary>
    public static bool CanEdit(string role) =>
        role is "owner" or "finance";
}
