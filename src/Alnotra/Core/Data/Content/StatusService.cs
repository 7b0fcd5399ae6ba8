/*
 * Status-page operations are forwarded to the ops gateway by operation name with positional
 * arguments. Reads of the page and of recent incidents pass false as CallAsync's second argument.
 * Adding or setting components and opening or updating incidents pass true and return the
 * gateway's Result types.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Content;

public sealed class StatusService
{
    private readonly IOpsGateway _gw;

    public StatusService(IOpsGateway gw)
    {
        _gw = gw;
    }

    /// <summary>
    /// productId is nullable and forwarded as is, together with the component name.
    /// </summary>
    public Task<Result<StatusComponent>> AddComponentAsync(short? productId, string name, CancellationToken ct = default)
        => _gw.CallAsync<Result<StatusComponent>>("StatusService.AddComponentAsync", true, [productId, name], ct);

    /// <summary>
    /// announce comes after the cancellation token and defaults to false. It is sent last in the
    /// gateway arguments, after startsAtUtc.
    /// </summary>
    public Task<Result<Incident>> OpenAsync(string title, IncidentImpact impact, IncidentStatus status,
        IReadOnlyList<int> componentIds, string text, DateTime? startsAtUtc, Guid? by,
        CancellationToken ct = default, bool announce = false)
        => _gw.CallAsync<Result<Incident>>("StatusService.OpenAsync", true,
            [title, impact, status, componentIds, text, startsAtUtc, announce], ct);

    public Task<StatusPage> PageAsync(CancellationToken ct = default)
        => _gw.CallAsync<StatusPage>("StatusService.PageAsync", false, [], ct);

    /// <summary>
    /// days defaults to 60 and is the only argument sent to the gateway.
    /// </summary>
    public Task<IReadOnlyList<Incident>> RecentAsync(int days = 60, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<Incident>>("StatusService.RecentAsync", false, [days], ct);

    /// <summary>
    /// The component id and its new status are sent positionally in that order.
    /// </summary>
    public Task<Result> SetComponentAsync(int id, ComponentStatus status, CancellationToken ct = default)
        => _gw.CallAsync<Result>("StatusService.SetComponentAsync", true, [id, status], ct);

    /// <summary>
    /// Sends the incident id, its new status and the update text, in that order.
    /// </summary>
    public Task<Result<Incident>> UpdateAsync(int id, IncidentStatus status, string text, Guid? by, CancellationToken ct = default)
        => _gw.CallAsync<Result<Incident>>("StatusService.UpdateAsync", true, [id, status, text], ct);
}
