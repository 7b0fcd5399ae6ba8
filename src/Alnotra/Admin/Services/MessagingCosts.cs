/*
 * Routes the messaging providers' cost rows through an IOpsGateway: one read builds the view, one
 * write creates a row from a form and another closes a row by id. CloseAsync sends endsAt as the
 * caller's string rather than as a parsed date.
 */
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>The messaging providers' cost rows, routed through <see cref="IOpsGateway"/>.</summary>
public sealed class MessagingCosts
{
    private readonly IOpsGateway _gw;

    public MessagingCosts(IOpsGateway gw)
    {
        _gw = gw;
    }

    /// <summary>
    /// Takes no arguments and returns the whole cost view in one call.
    /// </summary>
    public Task<ProviderCostsView> ViewAsync(CancellationToken ct = default)
        => _gw.CallAsync<ProviderCostsView>("MessagingCosts.ViewAsync", false, [], ct);

    public Task<ActionResult> CreateAsync(StaffActor actor, ProviderCostForm f, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("MessagingCosts.CreateAsync", true, [f], ct);

    /// <summary>
    /// Identifies the row by id and sends the end as given.
    /// </summary>
    public Task<ActionResult> CloseAsync(StaffActor actor, int id, string endsAt, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("MessagingCosts.CloseAsync", true, [id, endsAt], ct);
}
