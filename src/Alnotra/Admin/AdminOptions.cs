using System.Collections.Generic;

namespace Alnotra.Admin;

/// <summary>
/// Internal admin console options. Bound once at startup; secrets and
/// data locations live in environment variables, never here.
/// </summary>
public sealed class AdminOptions
{
    /// <summary>
    /// Configuration section the options bind from. If this key and the settings file disagree,
    /// binding finds nothing and every property keeps its initializer: AllowedNetworks stays empty,
    /// PageSize stays 25 and both URLs keep the values below.
    /// </summary>
    public const string SectionName = "Admin";

    /// <summary>
    /// Base URL of the identity service the admin console validates
    /// staff sessions against.
    /// </summary>
    public string IdentityUrl { get; set; } = "https://id.portal.example";

    /// <summary>
    /// CIDR ranges that pass the network gate. Empty list = block
    /// everyone (fail-closed). At minimum this must include the
    /// operator's egress IP and the operator's subnet on the LAN.
    /// </summary>
    public List<string> AllowedNetworks { get; set; } = new();

    /// <summary>
    /// Trust X-Forwarded-For only when the request really comes from
    /// a proxy the operator controls. <c>false</c> = the immediate
    /// connection IP is the truth (Pi Nginx-less direct deployment);
    /// <c>true</c> = honour XFF when the immediate IP is private
    /// per network gate (HA behind a load balancer).
    /// </summary>
    public bool TrustForwardedHeaders { get; set; }

    /// <summary>
    /// Default page size for list endpoints (tenants, staff, products).
    /// </summary>
    public int PageSize { get; set; } = 25;

    /// <summary>
    /// Consumer web base URL. Browser-navigable links in staff support
    /// cards (parent→service association on the consumer site) point
    /// here.
    /// </summary>
    public string WebUrl { get; set; } = "https://portal.example";
}
