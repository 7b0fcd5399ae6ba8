/*
 * Passes each compliance query and the DPA acceptance to the ops gateway as one CallAsync. Each
 * call names its operation as "ComplianceService.<method>", sets a boolean flag and packs its
 * arguments into a positional object array. The queries cover DPA coverage, the DPA register,
 * security incidents, sub-processors and DPA status. The class holds only the gateway, so its
 * calls can be made in any order.
 */
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops;

public sealed class ComplianceService
{
    private readonly IOpsGateway _gw;
    public ComplianceService(IOpsGateway gw) { _gw = gw; }
    /// <summary>
    /// The gateway is asked for an unnamed (string, int, int) tuple. Tuple element names exist only
    /// at compile time, so the result converts directly to the named DpaVersion, Active and Missing
    /// return type.
    /// </summary>
    public Task<(string DpaVersion, int Active, int Missing)> DpaCoverageAsync(CancellationToken ct = default)
        => _gw.CallAsync<(string, int, int)>("ComplianceService.DpaCoverageAsync", false, Array.Empty<object>(), ct);
    /// <summary>
    /// A null version is still sent, as a single null element of the array.
    /// </summary>
    public Task<IReadOnlyList<DpaRow>> DpaRegisterAsync(string? version, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<DpaRow>>("ComplianceService.DpaRegisterAsync", false, new object?[] { version }, ct);
    public Task<IReadOnlyList<SecurityIncidentView>> IncidentsAsync(bool openOnly, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<SecurityIncidentView>>("ComplianceService.IncidentsAsync", false, new object?[] { openOnly }, ct);
    public Task<IReadOnlyList<SubProcessorRow>> SubProcessorsAsync(bool activeOnly, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<SubProcessorRow>>("ComplianceService.SubProcessorsAsync", false, new object?[] { activeOnly }, ct);
    /// <summary>
    /// This is the only call in this class that passes true as the gateway flag. The array holds
    /// typedName then ip, and ip may be null.
    /// </summary>
    public Task<Result<DpaAcceptance>> AcceptDpaAsync(Guid organisationId, Guid userId, string typedName, string? ip, CancellationToken ct = default)
        => _gw.CallAsync<Result<DpaAcceptance>>("ComplianceService.AcceptDpaAsync", true, new object?[] { typedName, ip }, ct);
    public Task<DpaStatus> DpaAsync(Guid organisationId, CancellationToken ct = default)
        => _gw.CallAsync<DpaStatus>("ComplianceService.DpaAsync", false, Array.Empty<object?>(), ct);
}
