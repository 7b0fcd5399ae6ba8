/*
 * Fetches one user's work lists from the ops gateway: cases, data requests, approval history,
 * their own approvals and approvals waiting on them. Each method is a single CallAsync with the
 * flag false, named "MyWorkService.<method>", and holds no state besides the gateway.
 */
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops;



public sealed class MyWorkService
{
    private readonly IOpsGateway _gw;
    public MyWorkService(IOpsGateway gw) { _gw = gw; }
    public Task<IReadOnlyList<WorkCase>> CasesAsync(Guid userId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<WorkCase>>("MyWorkService.CasesAsync", false, Array.Empty<object?>(), ct);
    /// <summary>
    /// privacyQueue is the only value placed in the argument array.
    /// </summary>
    public Task<IReadOnlyList<WorkDataRequest>> DataRequestsAsync(Guid userId, bool privacyQueue, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<WorkDataRequest>>("MyWorkService.DataRequestsAsync", false, new object?[] { privacyQueue }, ct);
    /// <summary>
    /// take defaults to 200 and is sent as the single array element.
    /// </summary>
    public Task<IReadOnlyList<WorkApproval>> HistoryAsync(int take = 200, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<WorkApproval>>("MyWorkService.HistoryAsync", false, new object?[] { take }, ct);
    public Task<IReadOnlyList<WorkApproval>> MineAsync(Guid userId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<WorkApproval>>("MyWorkService.MineAsync", false, Array.Empty<object?>(), ct);
    public Task<IReadOnlyList<WorkApproval>> WaitingAsync(Guid userId, string role, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<WorkApproval>>("MyWorkService.WaitingAsync", false, Array.Empty<object?>(), ct);
}
