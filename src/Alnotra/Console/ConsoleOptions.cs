namespace Alnotra.Console;

public sealed class ConsoleOptions
{
    /// <summary>
    /// Configuration section name; where settings are absent, the defaults below apply.
    /// </summary>
    public const string SectionName = "Console";

    /// <summary>
    /// The identity server this console delegates sign-in to. The console never
    /// holds or verifies a password itself.
    /// </summary>
    public string IdentityUrl { get; set; } = "https://id.portal.example";

    /// <summary>The root marketing site the header's Home link points at.</summary>
    public string PublicSiteUrl { get; set; } = "https://portal.example";

    /// <summary>
    /// Empty by default, unlike the URLs, so configuration has to supply it.
    /// </summary>
    public string ApiKey { get; set; } = "";

    /// <summary>Ops API base address.</summary>
    public string ApiBaseUrl { get; set; } = "https://api.portal.example/";

    /// <summary>
    /// Trust X-Forwarded-For/-Proto/-Host from any network-reachable hop. Must
    /// stay false locally: localhost is itself a "trusted proxy" by that test,
    /// which would let any local process spoof its source IP.
    /// </summary>
    public bool TrustForwardedHeaders { get; set; }
}
