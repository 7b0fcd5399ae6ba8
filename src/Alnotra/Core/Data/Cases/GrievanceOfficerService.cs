/*
 * Manages the grievance officer register by forwarding every add, list, update and remove call to
 * the ops gateway under a fixed operation name, with the arguments packed positionally. No work
 * happens locally.
 */
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Cases;

/// <summary>The grievance-officer register — the volunteers behind the website's grievance block.</summary>
public sealed class GrievanceOfficerService
{
    /// <summary>
    /// Gateway that carries every call; the service holds no other state.
    /// </summary>
    private readonly IOpsGateway _gw;

    public GrievanceOfficerService(IOpsGateway gw)
    {
        _gw = gw;
    }

    /// <summary>
    /// Sends the optional product id first, then the officer fields; the true flag is passed on
    /// each write and false on the read.
    /// </summary>
    public Task<Result<GrievanceOfficer>> AddAsync(short? productId, string name, string? designation, string? email, string? phone, string? address,
        CancellationToken ct = default) => _gw.CallAsync<Result<GrievanceOfficer>>("GrievanceOfficerService.AddAsync", true, new object?[]{ productId, name, designation, email, phone, address }, ct);

    public Task<IReadOnlyList<GrievanceOfficer>> AllAlnotraAsync(CancellationToken ct = default) => _gw.CallAsync<IReadOnlyList<GrievanceOfficer>>("GrievanceOfficerService.AllAlnotraAsync", false, Array.Empty<object?>(), ct);
    public Task<Result> RemoveAsync(int id, CancellationToken ct = default) => _gw.CallAsync<Result>("GrievanceOfficerService.RemoveAsync", true, new object?[]{ id }, ct);

    public Task<Result<GrievanceOfficer>> UpdateAsync(int id, string name, string? designation, string? email, string? phone, string? address,
        CancellationToken ct = default) => _gw.CallAsync<Result<GrievanceOfficer>>("GrievanceOfficerService.UpdateAsync", true, new object?[]{ id, name, designation, email, phone, address }, ct);
}
