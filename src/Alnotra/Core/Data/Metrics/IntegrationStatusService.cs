using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Metrics;

/// <summary>
/// Connection status of one tenant's integrations.
/// </summary>
public sealed class IntegrationStatusService(IOpsGateway gw)
{
    /// <summary>Every configured connection of the tenant.</summary>
    public Task<IReadOnlyList<IntegrationView>> ListAsync(Guid tenantId, CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<IntegrationView>>("IntegrationStatusService.ListAsync", false, [tenantId], ct);
}
