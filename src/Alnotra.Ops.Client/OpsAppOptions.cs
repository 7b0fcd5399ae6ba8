using Alnotra.Core.Auth.Client;

namespace Alnotra.Ops.Client;

/// <summary>
/// What the host says about the app it builds: the name and line the screens show, and how
/// the app presents itself to Alnotra sign-in.
/// </summary>
public sealed class OpsAppOptions
{
    /// <summary>The app's name, shown on the sign-in screen and in the shell.</summary>
    public string AppName { get; set; } = "";

    /// <summary>The line under the name on the sign-in screen.</summary>
    public string? TrustLine { get; set; }

    /// <summary>The OAuth client the app signs in as.</summary>
    public string ClientId { get; set; } = "";

    public string RedirectUri { get; set; } = "";

    /// <summary>The name this device signs in under, as the account's device list shows it.</summary>
    public string? DeviceName { get; set; }

    /// <summary>
    /// Space-separated scope list asked for at sign-in; unless the host sets one, the sign-in
    /// client's own.
    /// </summary>
    public string Scope { get; set; } = new AlnotraAuthClientOptions().Scope;
}
