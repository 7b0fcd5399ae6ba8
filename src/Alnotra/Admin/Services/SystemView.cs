namespace Alnotra.Admin.Services;

/// <summary>System → Operations pane data: environment header, configured authority/client,
/// network settings, reachability flags and labelled reference values.</summary>
public sealed record SystemView(
    string Environment,
    string Version,
    string Authority,
    string ClientId,
    IReadOnlyList<string> AllowedNetworks,
    bool TrustForwardedHeaders,
    bool CoreReachable,
    bool LogReachable,
    IReadOnlyList<(string Label, int Value)> Reference);
