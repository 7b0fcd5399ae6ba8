using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Plans;

/// <summary>
/// Consumer-facing port for the tenant's billing units; every call goes through
/// the operations gateway.
/// </summary>
public sealed class UnitTrueUpService
{
    public const string JobName = "plans.unit-true-up";

    /// <summary>
    /// Every units-view read goes through this gateway; the service keeps no other state.
    /// </summary>
    private readonly IOpsGateway _gw;

    /// <summary>
    /// Stored without a null check, so a null gateway fails only at the first ForTenantAsync call.
    /// </summary>
    public UnitTrueUpService(IOpsGateway gw) => _gw = gw;

    /// <summary>
    /// The units view of one tenant, returned through the gateway; a transport or
    /// gateway fault throws.
    /// </summary>
    public Task<UnitsView> ForTenantAsync(Guid tenantId, CancellationToken ct = default)
        => _gw.CallAsync<UnitsView>(
            "UnitTrueUpService.ForTenantAsync", false,
            args: new object[] { tenantId }, ct);
}
