/*
 * Fetches one restore drill's detail by id through the gateway. The result is nullable, so callers
 * must handle null.
 */
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops;

public sealed class RestoreDrillService
{
    private readonly IOpsGateway _gw;
    public RestoreDrillService(IOpsGateway gw) { _gw = gw; }
    public Task<DrillDetail?> DetailAsync(long drillId, CancellationToken ct = default)
        => _gw.CallAsync<DrillDetail?>("RestoreDrillService.DetailAsync", false, new object?[] { drillId }, ct);
}
