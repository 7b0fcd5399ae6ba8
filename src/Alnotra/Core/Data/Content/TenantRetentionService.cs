/*
 * Reads a workspace's effective retention settings by forwarding its tenant id to the ops gateway,
 * and holds the event names for retention changes and sweep requests.
 */
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Content;

/// <summary>
/// A workspace's effective retention, read through the ops gateway.
/// </summary>
public sealed class TenantRetentionService
{
    public const string ChangedEvent = "retention.changed";
    public const string SweepRequestedEvent = "retention.sweep_requested";

    private readonly IOpsGateway _gw;
    public TenantRetentionService(IOpsGateway gw) => _gw = gw;

    /// <summary>
    /// Returns the gateway's list as it comes, with the tenant id as the only argument.
    /// </summary>
    public Task<IReadOnlyList<EffectiveRetention>> EffectiveAsync(Guid tenantId, CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyList<EffectiveRetention>>("TenantRetentionService.EffectiveAsync", false, new object[] { tenantId }, ct);
}
