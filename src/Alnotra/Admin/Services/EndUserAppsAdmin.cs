/*
 * Routes a product's end-user apps and sign-in purposes through an IOpsGateway. One read builds
 * the view; three writes save an app, save a purpose or test an app. A static role check decides
 * who may edit. Every gateway call sends the product id first, so each one works within a single
 * product.
 */
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>The end-user apps and sign-in purposes of a product, routed through <see cref="IOpsGateway"/>.</summary>
public sealed class EndUserAppsAdmin
{
    private readonly IOpsGateway _gw;

    public EndUserAppsAdmin(IOpsGateway gw)
    {
        _gw = gw;
    }

    public Task<EndUserAppsView> ViewAsync(short productId, CancellationToken ct = default)
        => _gw.CallAsync<EndUserAppsView>("EndUserAppsAdmin.ViewAsync", false, [productId], ct);

    /// <summary>
    /// The nullable id goes out as is next to appId, and serviceAccountJson is passed as a raw
    /// string without parsing.
    /// </summary>
    public Task<ActionResult> SaveAppAsync(StaffActor actor, short productId, int? id, string appId, string name, string platform,
        string? projectId, string? serviceAccountJson, int rateLimit, bool active, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("EndUserAppsAdmin.SaveAppAsync", true,
            [productId, id, appId, name, platform, projectId, serviceAccountJson, rateLimit, active], ct);

    /// <summary>
    /// validMinutes and dailyCeiling are sent unchecked; no range rule is applied in this method.
    /// </summary>
    public Task<ActionResult> SavePurposeAsync(StaffActor actor, short productId, string purpose, string templateCode,
        int validMinutes, int dailyCeiling, bool active, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("EndUserAppsAdmin.SavePurposeAsync", true,
            [productId, purpose, templateCode, validMinutes, dailyCeiling, active], ct);

    /// <summary>
    /// Sends the product id together with the app id, so an app is always tested within its
    /// product.
    /// </summary>
    public Task<ActionResult> TestAppAsync(StaffActor actor, short productId, int id, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("EndUserAppsAdmin.TestAppAsync", true, [productId, id], ct);

    /// <summary>Only the super admin and support may edit.</summary>
    public static bool CanEdit(string? role) => role is "superadmin" or "support";
}
