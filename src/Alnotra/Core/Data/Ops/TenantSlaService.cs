using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops;



/// <summary>What is owed to workspaces when a sized operating limit was missed.
/// The money side of the obligation <see cref="TenantOperatingLimit"/> records:
/// the limit says what "not meeting it" means, the rule says what that costs.
/// Read-only because it only computes. Nothing is raised, posted, or emailed;
/// <see cref="MonthsAsync"/> says what is owed, raising it is a separate,
/// reviewed step.</summary>
public sealed class TenantSlaService
{
    private readonly IOpsGateway _gw;
    public TenantSlaService(IOpsGateway gw) { _gw = gw; }
    /// <summary>
    /// Both calls pass false, in keeping with the read-only summary above. months defaults to 12
    /// and is sent as given.
    /// </summary>
    public Task<IReadOnlyList<SlaCreditRow>> BreachedAsync(int months = 12, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<SlaCreditRow>>("TenantSlaService.BreachedAsync", false, new object?[] { months }, ct);
    /// <summary>
    /// organisationId, months, productId and onlyMonth go to the gateway in that order. Unset filters
    /// are sent as null, not dropped, so the array always has four positions.
    /// </summary>
    public Task<IReadOnlyList<SlaMonthRow>> MonthsAsync(Guid organisationId, int months = 12, short? productId = null, string? onlyMonth = null, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<SlaMonthRow>>("TenantSlaService.MonthsAsync", false, new object?[] { organisationId, months, productId, onlyMonth }, ct);
}
