/*
 * Lists the configured uptime probes and reads recent results for one probe through the ops
 * gateway. Both calls pass the flag false.
 */
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops;

public sealed class UptimeProbeService
{
    private readonly IOpsGateway _gw;
    public UptimeProbeService(IOpsGateway gw) { _gw = gw; }
    public Task<IReadOnlyList<UptimeProbeRow>> ListAsync(CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<UptimeProbeRow>>("UptimeProbeService.ListAsync", false, Array.Empty<object?>(), ct);
    /// <summary>
    /// probeId then take are sent in that order, and take defaults to 50.
    /// </summary>
    public Task<IReadOnlyList<UptimeProbeResult>> ResultsAsync(int probeId, int take = 50, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<UptimeProbeResult>>("UptimeProbeService.ResultsAsync", false, new object?[] { probeId, take }, ct);
}
