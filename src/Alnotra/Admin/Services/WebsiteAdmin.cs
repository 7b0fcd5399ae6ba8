/*
 * Wraps the site-settings and carousel-image calls to the injected IOpsGateway, each keyed
 * "WebsiteAdmin.<method>", and adds a claims extension method. ImagesAsync is the only read. It
 * takes no actor, sends an empty array with false as the flag, and asks for a list of
 * SiteImageRow.
 */
using Microsoft.AspNetCore.Http;
using Alnotra.Core.Data;
using Alnotra.Core.Data.Content;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>Site settings and carousel management, routed through an application API.</summary>
public sealed class WebsiteAdmin(IOpsGateway gw)
{
    public Task<ActionResult> SaveSettingsAsync(StaffActor actor, IReadOnlyDictionary<string, string> values,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("WebsiteAdmin.SaveSettingsAsync", true, [values], ct);

    public Task<IReadOnlyList<SiteImageRow>> ImagesAsync(CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<SiteImageRow>>("WebsiteAdmin.ImagesAsync", false, [], ct);

    /// <summary>
    /// The uploaded IFormFile object itself goes into the array.
    /// </summary>
    public Task<ActionResult> AddImageAsync(StaffActor actor, IFormFile file, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("WebsiteAdmin.AddImageAsync", true, [file], ct);

    public Task<ActionResult> RemoveImageAsync(StaffActor actor, Guid id, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("WebsiteAdmin.RemoveImageAsync", true, [id], ct);
}

/// <summary>Claim lookup helper for a claims principal.</summary>
internal static class ClaimsShim
{
    /// <summary>
    /// Returns the value of the first claim of that type, or null when the principal has none.
    /// </summary>
    public static string? FindFirstValue(this System.Security.Claims.ClaimsPrincipal principal,
        string claimType) => principal.FindFirst(claimType)?.Value;
}
