/*
 * Settings the token client reads to reach the authority and identify the OAuth client.
 */
namespace Alnotra.Core.Auth.Client;

public sealed class AlnotraAuthClientOptions
{
    public string Authority { get; set; } = "https://login.example/";
    /// <summary>
    /// Left blank, the token client constructor throws.
    /// </summary>
    public string ClientId { get; set; } = "";
    public string RedirectUri { get; set; } = "";
    public string? PostLogoutRedirectUri { get; set; }
    public string Scope { get; set; } = "openid profile email phone offline_access alnotra.api";
}
