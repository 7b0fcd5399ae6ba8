/*
 * Each query is forwarded to the ops gateway under a "ClassName.Method" string with its arguments
 * packed positionally; only the injected gateway is held as state.
 */
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Plans;

/// <summary>
/// The plan-change request queue the back office reads, through the ops gateway.
/// </summary>
public sealed class PlanChangeRequestService
{
    private readonly IOpsGateway _gw;
    public PlanChangeRequestService(IOpsGateway gw) { _gw = gw; }

    /// <summary>
    /// Arguments go in the fixed order status, tenantId, take (200 by default), so the receiving
    /// handler must read them in that order.
    /// </summary>
    public Task<IReadOnlyList<PlanChangeRow>> ListAsync(PlanChangeStatus? status, Guid? tenantId = null, int take = 200, CancellationToken ct = default) => _gw.CallAsync<IReadOnlyList<PlanChangeRow>>("PlanChangeRequestService.ListAsync", false, [status, tenantId, take], ct);
    /// <summary>
    /// Sends an empty argument array because the count takes no filter.
    /// </summary>
    public Task<int> PendingCountAsync(CancellationToken ct = default) => _gw.CallAsync<int>("PlanChangeRequestService.PendingCountAsync", false, Array.Empty<object>(), ct);
}
