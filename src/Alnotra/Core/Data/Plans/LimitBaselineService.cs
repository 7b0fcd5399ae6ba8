using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Plans;

/// <summary>
/// Default limit budgets per tenant, read through the ops gateway.
/// </summary>
public sealed class LimitBaselineService
{
    private readonly IOpsGateway _gw;
    public LimitBaselineService(IOpsGateway gw) { _gw = gw; }

    /// <summary>
    /// Forwarded under this literal operation name with the tenant id as its only argument;
    /// renaming the method leaves the name unchanged.
    /// </summary>
    public Task<IReadOnlyList<BaselineRow>> ListAsync(Guid tenantId, CancellationToken ct = default) => _gw.CallAsync<IReadOnlyList<BaselineRow>>("LimitBaselineService.ListAsync", false, [tenantId], ct);
}
