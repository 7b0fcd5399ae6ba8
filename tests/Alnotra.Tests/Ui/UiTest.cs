using System.Net;
using System.Security.Claims;
using System.Text.Json;
using Alnotra.Core.Auth.Client;
using Alnotra.Ops.Client;
using Alnotra.Ops.Ui.Components;
using Alnotra.Ops.Ui.Services;
using Alnotra.Tests.AuthClient;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;

namespace Alnotra.Tests.Ui;

/// <summary>FormBus and AppHost are static, so the screen tests run one at a time: every test class
/// names this collection itself (xunit does not inherit it from the base class).</summary>
[CollectionDefinition("Ui")]
public sealed class UiCollection;

/// <summary>
/// The app's services as MauiProgram joins them (stores, platform, the two HttpClients,
/// AddOpsClient, AddOpsUi and one side), with the Alnotra server replaced by answers by path.
/// </summary>
public abstract class UiTest : BunitContext, IAsyncLifetime
{
    private readonly Dictionary<string, Func<string, HttpResponseMessage>> routes = [];

    protected readonly TestHandler Http;
    protected readonly MemoryStore Store = new();
    protected readonly TestPlatform Platform = new();

    protected UiTest()
    {
        Http = new TestHandler((request, body) => routes.TryGetValue(request.RequestUri!.AbsolutePath, out var answer)
            ? answer(body)
            : TestHandler.Json("{\"title\":\"Not found\",\"type\":\"not_found\"}", HttpStatusCode.NotFound, "application/problem+json"));
        // A busy build machine can take more than bUnit's one second to answer a screen.
        DefaultWaitTimeout = TimeSpan.FromSeconds(10);
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddSingleton<ISettingsStore>(Store);
        Services.AddSingleton<ITokenStore>(Store);
        Services.AddSingleton<IAppPlatform>(Platform);
        Services.AddSingleton(new HttpClient(Http));
        Services.AddSingleton(new OpsFileHttp(new HttpClient(Http)));
        Services.AddOpsClient(new OpsAppOptions { AppName = "Alnotra Partner", ClientId = "alnotra-partner-app" }, "localhost");
        Services.AddOpsUi();
        Services.AddSingleton(new OpsSideInfo(OpsSide.Organisation, "Partner", typeof(UiTest).Assembly, typeof(TestLayout),
            (sp, _) => Task.FromResult(new ClaimsPrincipal(new ClaimsIdentity(
                [new Claim(ClaimTypes.Name, sp.GetRequiredService<OpsAuth>().Claims?.Name ?? "")], "alnotra")))));
    }

    Task IAsyncLifetime.InitializeAsync() => Task.CompletedTask;

    // Some of the app's services only dispose asynchronously.
    Task IAsyncLifetime.DisposeAsync() => DisposeAsync().AsTask();

    protected OpsAuth Auth => Services.GetRequiredService<OpsAuth>();

    protected OpsServer Server => Services.GetRequiredService<OpsServer>();

    protected static string AccessToken { get; } =
        TestHandler.Jwt("{\"sub\":\"6f1c1d3e-0000-4000-8000-000000000001\",\"name\":\"Asha Rao\",\"user_type\":\"Customer\"}");

    /// <summary>Answers requests to <paramref name="path"/> (no query) with what the function returns for the body.</summary>
    protected void On(string path, Func<string, HttpResponseMessage> answer) => routes[path] = answer;

    /// <summary>Answers a sign-in step path under native/v1 with the given step JSON.</summary>
    protected void Step(string path, string json) => On("/native/v1/" + path, _ => TestHandler.Json(json));

    /// <summary>The token endpoint hands out the access token for any ticket.</summary>
    protected void IssuesTokens() => On("/connect/token", _ => TestHandler.Json(
        "{\"access_token\":\"" + AccessToken + "\",\"refresh_token\":\"r1\",\"expires_in\":3600}"));

    /// <summary>A remembered sign-in, as a previous run of the app left it, read as the app's start reads it.</summary>
    protected void SignedIn()
    {
        Store.Set("ops.auth", JsonSerializer.Serialize(
            new AlnotraTokens(AccessToken, "r1", null, DateTime.UtcNow.AddHours(1), "openid")));
        Auth.LoadAsync().GetAwaiter().GetResult();
    }

    /// <summary>The bodies sent to a path, in order.</summary>
    protected List<string> Sent(string path)
    {
        lock (Http.Sent) return Http.Sent.Where(s => s.Uri.AbsolutePath == path).Select(s => s.Body).ToList();
    }

    protected void Go(string uri) => Services.GetRequiredService<NavigationManager>().NavigateTo(uri);

    /// <summary>Submits the rendered form as the app script does: the fields (the pressed button's
    /// name and value among them) go to FormBus first, then the submit event.</summary>
    protected static void Post<T>(IRenderedComponent<T> cut, params (string Name, string Value)[] fields) where T : IComponent
    {
        FormBus.CaptureForm(JsonSerializer.Serialize(new
        {
            action = "",
            fields = fields.GroupBy(f => f.Name).ToDictionary(g => g.Key, g => g.Select(f => f.Value).ToArray()),
            files = Array.Empty<object>(),
        }));
        cut.Find("form").Submit();
    }

    /// <summary>Clicks the link or button whose text is <paramref name="text"/>.</summary>
    protected static void Press<T>(IRenderedComponent<T> cut, string text) where T : IComponent =>
        cut.FindAll("a, button").First(e => e.TextContent.Trim() == text).Click();
}

/// <summary>The device, as the screens reach it: answers the tests set, and what was asked.</summary>
public sealed class TestPlatform : IAppPlatform
{
    public string Platform => "Test";
    public string Version => "1.4 (27)";
    public bool CanLock { get; set; } = true;
    /// <summary>The answers the unlock prompt gives, in turn; true once they run out.</summary>
    public Queue<bool> Unlocks { get; } = new();
    public List<string> UnlockReasons { get; } = [];
    public string? Copied { get; private set; }
    public List<OpsFile> Saved { get; } = [];

    public Task OpenExternalAsync(string url) => Task.CompletedTask;
    public Task OpenCheckoutAsync(string? url, string? postHtml = null) => Task.CompletedTask;
    public Task<string?> SaveFileAsync(OpsFile file)
    {
        Saved.Add(file);
        return Task.FromResult<string?>("/downloads/" + file.FileName);
    }
    public Task CopyAsync(string text)
    {
        Copied = text;
        return Task.CompletedTask;
    }
    public Task<bool> UnlockAsync(string reason)
    {
        UnlockReasons.Add(reason);
        return Task.FromResult(Unlocks.Count == 0 || Unlocks.Dequeue());
    }
    public Task<bool> CanLockAsync() => Task.FromResult(CanLock);
}

/// <summary>The side's layout: the page alone.</summary>
public sealed class TestLayout : LayoutComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, Body);
}
