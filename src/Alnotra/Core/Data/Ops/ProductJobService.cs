/*
 * Lists product job rows with one gateway call named "ProductJobService.ListAsync". The call
 * passes the flag false and no arguments.
 */
using Alnotra.Core.Data;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops;



public sealed class ProductJobService
{
    private readonly IOpsGateway _gw;
    public ProductJobService(IOpsGateway gw) { _gw = gw; }
    public Task<IReadOnlyList<ProductJobRow>> ListAsync(CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<ProductJobRow>>("ProductJobService.ListAsync", false, Array.Empty<object?>(), ct);
}
