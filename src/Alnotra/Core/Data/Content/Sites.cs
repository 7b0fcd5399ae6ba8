using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Content;

//================================================================
//  Sites — site directory + site resolution + content context types.
//
//  The namespace is RETAINED, so every caller that uses
//  Alnotra.Core.Data.Content keeps compiling with no edits.  Only the
//  assembly (and thus the project reference) is Alnotra.Ops.Contracts.
//================================================================

/// <summary>
/// The nav links on a request's starting page, in display order. Menu content only — site
/// identity/branding is SiteContext, which drives the header, logo and product badge.
/// </summary>
public sealed record SiteMenuLink(string Group, string Label, string Url, bool NewTab);

/// <summary>
/// Content context for the RESOLVED site joined onto a request's entry page.
/// Loaded by id after resolution. Id absent = no real site row to draw from — render the
/// built-in template.
/// </summary>
public sealed record SiteContext(int? Id, string Code, string Name, string Host, short? ProductId, string LogoUrl)
{
    /// <summary>True when there is no real Sites row to draw from (default / system-fallback entry).</summary>
    public bool IsDefault => Id is null;
}

/// <summary>Site directory projection (Sites/index) — site columns + content counts, one read.</summary>
public sealed record SiteRow(
    int Id, string Code, string Name, string Host, string? Aliases,
    short? ProductId, string? Product, string? LogoUrl, bool IsActive,
    int Pages, int MenuLinks);

/// <summary>Editable subset of the Sites row.</summary>
public sealed record SiteInput(
    int? Id, string Code, string Name, string Host, string? Aliases,
    short? ProductId, string? LogoUrl, bool IsActive);

/// <summary>Site directory procs as methods.</summary>
public sealed class SiteDirectory
{
    /// <summary>The default site's Code.</summary>
    public const string DefaultCode = "alnotra";
    private readonly IOpsGateway _gw;
    public SiteDirectory(IOpsGateway gw) => _gw = gw;

    /// <summary>
    /// The gateway is addressed by the string literal, not by this method's name, so renaming the
    /// method leaves the remote target alone, while editing the literal changes it. The nullable
    /// result lets the call come back with no Site, so callers must handle null.
    /// </summary>
    public Task<Site?> GetAsync(int id, CancellationToken ct = default)
        => _gw.CallAsync<Site?>("SiteDirectory.GetAsync", false, [id], ct);

    /// <summary>
    /// Sends an empty argument list because the listing takes no parameters. Each SiteRow already
    /// carries its page and menu-link counts.
    /// </summary>
    public Task<IReadOnlyList<SiteRow>> ListAsync(CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<SiteRow>>("SiteDirectory.ListAsync", false, [], ct);
}

/// <summary>
/// A header announcement strip: text plus an optional link and its text.
/// </summary>
public sealed record SiteAnnouncementBar(string? Text, string? Link, string? LinkText);
