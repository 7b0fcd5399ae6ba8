using System.Net;
using Alnotra.Core.Auth.Client;
using Alnotra.Ops.Client;
using Alnotra.Tests.AuthClient;
using Microsoft.Extensions.DependencyInjection;

namespace Alnotra.Tests.OpsClient;

/// <summary>
/// The client as the app joins it (the host's stores and two HttpClients, then AddOpsClient),
/// with the server replaced by a test handler under both HttpClients.
/// </summary>
public sealed class OpsHost : IDisposable
{
    public TestHandler Handler { get; }
    public MemoryStore Store { get; }
    public ServiceProvider Services { get; }

    public OpsHost(Func<HttpRequestMessage, string, HttpResponseMessage> answer, MemoryStore? store = null)
    {
        Handler = new TestHandler(answer);
        Store = store ?? new MemoryStore();
        var services = new ServiceCollection();
        services.AddSingleton<ISettingsStore>(Store);
        services.AddSingleton<ITokenStore>(Store);
        services.AddSingleton(_ => new HttpClient(Handler, disposeHandler: false));
        services.AddSingleton(_ => new OpsFileHttp(new HttpClient(Handler, disposeHandler: false)));
        services.AddOpsClient(new OpsAppOptions
        {
            AppName = "Alnotra Partner",
            ClientId = "alnotra-partner-app",
            RedirectUri = "in.vellera.partner:/callback",
            DeviceName = "Alnotra Partner on Test",
        }, "localhost");
        Services = services.BuildServiceProvider();
    }

    public T Get<T>() where T : notnull => Services.GetRequiredService<T>();

    /// <summary>Redeems a ready step's ticket, so that calls carry a bearer.</summary>
    public Task SignInAsync() => Get<OpsAuth>().CompleteAsync(new AlnotraNativeStep("ready", Ticket: "ticket-1"));

    /// <summary>A token answer whose access token is a readable JWT named by <paramref name="access"/>.</summary>
    public static HttpResponseMessage Tokens(string access, string? refresh = "R1", int expiresIn = 900, string userType = "Customer") =>
        TestHandler.Json($$"""
            {"access_token":"{{Access(access, userType)}}","refresh_token":{{(refresh is null ? "null" : $"\"{refresh}\"")}},"expires_in":{{expiresIn}}}
            """);

    public static string Access(string name, string userType = "Customer") =>
        TestHandler.Jwt($$"""{"sub":"{{Guid.Empty}}","name":"{{name}}","user_type":"{{userType}}"}""");

    public static HttpResponseMessage Status(HttpStatusCode status) => new(status);

    public void Dispose() => Services.Dispose();
}
