namespace Alnotra.Ops.Client;

/// <summary>One uploaded or downloaded file.</summary>
public sealed record OpsFile(string FileName, string ContentType, byte[] Content);

/// <summary>The app's HttpClient, available to services that need more than the gateway.</summary>
public sealed class OpsFileHttp
{
    /// <summary>
    /// Gives services a typed handle on an HttpClient, separate from the gateway.
    /// </summary>
    public OpsFileHttp(HttpClient http) => Http = http;
    public HttpClient Http { get; }
}
