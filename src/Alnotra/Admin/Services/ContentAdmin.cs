/*
 * Routes announcement listing, saving and ending through an IOpsGateway, and maps an audience kind
 * to the label the list shows. SaveAsync returns a dictionary of field errors next to its
 * ActionResult, while the other calls return the gateway's result as is.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>The back-office side of the announcements, routed through <see cref="IOpsGateway"/>.</summary>
public sealed class ContentAdmin
{
    private readonly IOpsGateway _gw;

    public ContentAdmin(IOpsGateway gw)
    {
        _gw = gw;
    }

    public Task<IReadOnlyList<AnnouncementRow>> ListAsync(CancellationToken ct)
        => _gw.CallAsync<IReadOnlyList<AnnouncementRow>>("ContentAdmin.ListAsync", false, [], ct);

    /// <summary>
    /// A null id is passed through unchanged alongside the form, and the errors dictionary comes
    /// back paired with the result.
    /// </summary>
    public Task<(ActionResult r, Dictionary<string, string> errors)> SaveAsync(StaffActor actor,
        int? id, AnnouncementForm f, CancellationToken ct = default)
    {
        // The gateway's unnamed tuple converts directly to the named (r, errors) tuple of the
        // return type, because tuple element names do not affect the conversion.
        return _gw.CallAsync<(ActionResult, Dictionary<string, string>)>(
            "ContentAdmin.SaveAsync", true, [id, f], ct);
    }

    /// <summary>
    /// Only the announcement id is sent.
    /// </summary>
    public Task<ActionResult> EndNowAsync(StaffActor actor, int id, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("ContentAdmin.EndNowAsync", true, [id], ct);

    /// <summary>"Workspaces", "Partners" or both — the list's audience column.</summary>
    public static string KindName(AnnouncementAudienceKind k) => k switch
    {
        AnnouncementAudienceKind.Partners => "Partners",
        AnnouncementAudienceKind.Everyone => "Workspaces and partners",
        _ => "Workspaces",
    };
}
