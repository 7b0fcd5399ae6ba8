using System.Text.Json;

namespace Alnotra.Ops.Client;

/// <summary>
/// Which environment the client talks to. The chosen environment is kept in
/// settings; when none is kept, production is used.
/// </summary>
public sealed class OpsServer
{
    const string Key = "ops.server";
    readonly ISettingsStore _settings;

    public OpsServer(ISettingsStore settings, string localHost = "localhost")
    {
        _settings = settings;
        // The development hosts run on the given host, one port each.
        Local = new OpsEnvironment(
            "This PC (development)",
            $"https://{localHost}:7102",
            $"https://{localHost}:7103",
            $"https://{localHost}:7104");
        // A missing or unreadable stored environment falls back to production. Nothing is written
        // back until Set is called.
        Current = Read() ?? Production;
    }

    /// <summary>The hosted services, on the public domain.</summary>
    public static readonly OpsEnvironment Production = new(
        "Production",
        "https://id.platform.example",
        "https://admin.platform.example",
        "https://console.platform.example");

    /// <summary>
    /// This machine, for building against services running locally on the
    /// host named at construction.
    /// </summary>
    public OpsEnvironment Local { get; }

    public OpsEnvironment Current { get; private set; }

    /// <summary>
    /// Local is built per instance from the host given at construction, so only Production is
    /// shared.
    /// </summary>
    public IReadOnlyList<OpsEnvironment> Presets => [Production, Local];

    /// <summary>
    /// True whenever the current environment is not production.
    /// </summary>
    public bool IsDevelopment => !ReferenceEquals(Current, Production) && Current != Production;

    public event Action? Changed;

    /// <summary>
    /// Points the client at a different environment, trimming its URLs,
    /// and remembers the choice in settings.
    /// </summary>
    public void Set(OpsEnvironment env)
    {
        // The stored form is trimmed, so a choice equal in value to Production counts as
        // production under record equality.
        Current = env with
        {
            IdentityUrl = env.IdentityUrl.Trim().TrimEnd('/'),
            AdminUrl = env.AdminUrl.Trim().TrimEnd('/'),
            ConsoleUrl = env.ConsoleUrl.Trim().TrimEnd('/'),
        };
        // Listeners hear of the change only after it has been saved.
        _settings.Set(Key, JsonSerializer.Serialize(Current));
        Changed?.Invoke();
    }

    OpsEnvironment? Read()
    {
        try
        {
            var raw = _settings.Get(Key);
            // A stored "null" also deserializes to null, and a JsonException is swallowed, so both
            // end on the production fallback.
            return string.IsNullOrEmpty(raw)
                ? null : JsonSerializer.Deserialize<OpsEnvironment>(raw);
        }
        catch (JsonException) { return null; }
    }

    /// <summary>
    /// Whether a certificate error for this URI is accepted: only outside
    /// production, and only for a local host.
    /// </summary>
    public bool TrustsDevelopmentCertificateFor(Uri uri)
        => IsDevelopment && (uri.Host is "localhost" or "127.0.0.1" or "10.0.2.2"
            || uri.Host.EndsWith(".localhost", StringComparison.OrdinalIgnoreCase));
}

/// <summary>
/// Where the services live: the identity host and the Admin and Console hosts.
/// Record equality gives "is this a preset?" its answer.
/// </summary>
public sealed record OpsEnvironment(string Name, string IdentityUrl, string AdminUrl, string ConsoleUrl)
{
    /// <summary>
    /// Any side other than Admin goes to the Console host.
    /// </summary>
    public string BaseFor(OpsSide side) =>
        (side == OpsSide.Admin ? AdminUrl : ConsoleUrl).TrimEnd('/');
}

/// <summary>
/// Which host a request is sent to (<see cref="OpsEnvironment.BaseFor"/>).
/// </summary>
/// <remarks>
/// The shell names the staff side Canvas and the organisation side Organisation: the same
/// sides as Admin and Console. Public asks for the public host, which is the Console host.
/// </remarks>
public enum OpsSide { Admin, Console, Public, Canvas = Admin, Organisation = Console }
