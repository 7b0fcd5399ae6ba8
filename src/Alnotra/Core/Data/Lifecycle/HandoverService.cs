using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Lifecycle;

/// <summary>
/// A tenant's own record of what has happened and what has been agreed — the
/// vendor setting up, a promise made, a risk noted, the training given — kept
/// against the tenant rather than in the ticketing box or an inbox.
/// </summary>
/// All access is tenant-scoped, and writers pass the authenticated tenant.
public sealed class HandoverService
{
    public HandoverService(IOpsGateway gw) => _gw = gw;
    private readonly IOpsGateway _gw;

    /// <summary>
    /// The tenant id is the only argument passed to the gateway, so scoping rests on callers
    /// handing in the authenticated tenant.
    /// </summary>
    public Task<IReadOnlyList<HandoverRow>> ListAsync(
        Guid tenantId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<HandoverRow>>(
            "HandoverService.ListAsync", false, new object[] { tenantId }, ct);

    /// <summary>
    /// Code is the short lower-case word and Label is the text shown beside it. Keep codes unique.
    /// </summary>
    public static readonly IReadOnlyList<(string Code, string Label)> Categories =
    [
        ("handover", "Handover"),
        ("setup", "Set-up done"),
        ("commitment", "Promise made"),
        ("risk", "Risk"),
        ("training", "Training"),
        ("other", "Other"),
    ];


}
