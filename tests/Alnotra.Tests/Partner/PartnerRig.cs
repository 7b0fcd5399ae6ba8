/*
 * Builds the partner app's services inside a bUnit context. Every HTTP call goes to FakeServer,
 * and device and platform calls go to test classes that record them. The constructor stores a
 * ready token so the session starts signed in, and StartAsync runs the single registered side to
 * load the partner. Render then waits out the loading text. Screen finds controls by their visible
 * words, and FakeServer answers operations by name and keeps each call's arguments for the
 * assertions.
 */
using System.Net;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using Alnotra.Ops.Client;
using Alnotra.Ops.Ui.Services;
using Alnotra.Partner.Ui;
using Alnotra.Partner.Ui.Services;
using Alnotra.Shared.AppGateway;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace Alnotra.Tests.Partner;

/// <summary>
/// The partner app as the program joins it (AddOpsClient, AddOpsUi, AddPartnerApp), with the
/// Alnotra server answered by <see cref="FakeServer"/> and the phone by <see cref="TestDevice"/>.
/// </summary>
public sealed class PartnerRig : IAsyncDisposable
{
    /// <summary>
    /// Shared by all tests. Because it is a record, tests change single fields through a with copy
    /// rather than editing it.
    /// </summary>
    public static readonly PartnerMe Owner = new(Guid.NewGuid(), "P-100", "Green Leaf Sales", PartnerLevel.State,
        Core.Common.Enums.PartnerStatus.Active, "owner", "Owner", "Asha Rao", StaffProfileStatus.Active, "GL-01",
        CanSell: true, Onboarding: false, RunsTeam: true, CanAddPartners: true, VerifyUrl: "https://rep-check.example/GL-01");

    public BunitContext Ctx { get; } = new();
    public FakeServer Server { get; } = new();
    public TestDevice Device { get; } = new();
    public TestPlatform Platform { get; } = new();
    /// <summary>
    /// Set by StartAsync; null before it runs.
    /// </summary>
    public ClaimsPrincipal? Principal { get; private set; }

    public PartnerRig(PartnerMe? me = null)
    {
        // Every rig answers partner.me. A later On for the same name replaces this reply.
        Server.On("partner.me", me ?? Owner);
        // Loose mode lets script calls the test never set up return defaults instead of failing
        // the render.
        Ctx.JSInterop.Mode = JSRuntimeMode.Loose;
        var store = new MemoryStore();
        // Tokens saved under ops.auth before the services start mean no sign-in request is made.
        // The access token and the stored expiry both lie an hour ahead.
        store.Set("ops.auth", JsonSerializer.Serialize(new Core.Auth.Client.AlnotraTokens(
            Jwt(), "refresh", null, DateTime.UtcNow.AddHours(1), "openid")));
        var s = Ctx.Services;
        // One MemoryStore serves as both the settings store and the token store.
        s.AddSingleton<ISettingsStore>(store);
        s.AddSingleton<ITokenStore>(store);
        s.AddSingleton<IAppPlatform>(Platform);
        // The plain client and the file client both send through the same FakeServer, so every
        // request lands in Calls.
        s.AddSingleton(new HttpClient(Server));
        s.AddSingleton(new OpsFileHttp(new HttpClient(Server)));
        s.AddOpsClient(new OpsAppOptions { AppName = "Alnotra Partner", ClientId = "alnotra-partner-app" }, "localhost");
        s.AddOpsUi();
        s.AddSingleton<IPartnerDevice>(Device);
        s.AddPartnerApp();
    }

    /// <summary>
    /// GetRequiredService throws when the type is not registered.
    /// </summary>
    public T Get<T>() where T : notnull => Ctx.Services.GetRequiredService<T>();

    /// <summary>Starts the partner side the way the shell does, so the session holds the partner.</summary>
    public async Task<PartnerRig> StartAsync()
    {
        // Single throws unless exactly one side is registered.
        var side = Get<IEnumerable<Alnotra.Ops.Ui.Components.OpsSideInfo>>().Single();
        // The principal the side returns is kept for tests.
        Principal = await side.StartAsync(Ctx.Services, CancellationToken.None);
        return this;
    }

    public IRenderedComponent<T> Render<T>(Action<ComponentParameterCollectionBuilder<T>>? p = null) where T : IComponent
    {
        var cut = p is null ? Ctx.Render<T>() : Ctx.Render<T>(p);
        // Screens show Loading… while their first calls run. Waiting until it is gone means the
        // markup holds the replies; a screen that never stops loading times out here.
        cut.WaitForState(() => !cut.Markup.Contains("Loading…"));
        return cut;
    }

    public string Url => Get<NavigationManager>().Uri;

    static string Jwt()
    {
        // Base64url: standard Base64 with the padding removed and + and / swapped for - and _.
        static string B64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        var payload = JsonSerializer.Serialize(new Dictionary<string, object>
        {
            ["sub"] = Guid.NewGuid().ToString(), ["name"] = "Asha Rao", ["user_type"] = "Customer",
            ["role"] = "owner", ["exp"] = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds(),
        });
        // A three-part token: a header, then a payload with subject, name, user type, role and an
        // expiry an hour ahead, then a fixed last part.
        return B64("{\"alg\":\"none\"}") + "." + B64(payload) + ".sig";
    }

    // The controls' script holder is only IAsyncDisposable, so the container goes asynchronously.
    public async ValueTask DisposeAsync()
    {
        // The context goes first, then the device folder. A test that never wrote a deck leaves no
        // folder, which the catch allows.
        await Ctx.DisposeAsync();
        try { Directory.Delete(Device.DataFolder, true); } catch (DirectoryNotFoundException) { }
    }
}

/// <summary>Pressing and typing the way a partner does: by the words on the screen.</summary>
public static class Screen
{
    /// <summary>The first button (or the last) whose text, tooltip or label reads <paramref name="label"/>.</summary>
    public static void Press<T>(this IRenderedComponent<T> cut, string label, bool last = false) where T : IComponent
    {
        // A button matches on its trimmed text, its data-tip or its aria-label. First or Last
        // throws when nothing matches, failing the test at the press.
        var buttons = cut.FindAll("button").Where(b => b.TextContent.Trim() == label
            || b.GetAttribute("data-tip") == label || b.GetAttribute("aria-label") == label);
        (last ? buttons.Last() : buttons.First()).Click();
    }

    /// <summary>Types into the field under <paramref name="label"/>; a select takes the option's position.</summary>
    public static void Fill<T>(this IRenderedComponent<T> cut, string label, string value) where T : IComponent
    {
        // The last matching label wins, with a trailing required-field asterisk ignored, so "Email
        // *" matches Email. A label with a for attribute leads to the element with that id; one
        // without is taken to sit beside a select in the same parent.
        var l = cut.FindAll("label").Last(l => l.TextContent.TrimEnd('*').Trim() == label);
        var box = l.GetAttribute("for") is { } id ? cut.Find("#" + id) : l.ParentElement!.QuerySelector("select")!;
        box.Change(value);
    }
}

/// <summary>The Alnotra server's gateway, answered from what each test sets up; every call is kept.</summary>
public sealed class FakeServer : HttpMessageHandler
{
    /// <summary>
    /// Replies keyed by operation name.
    /// </summary>
    readonly Dictionary<string, Func<JsonElement, object?>> ops = [];
    /// <summary>
    /// Every request, known or not, in arrival order.
    /// </summary>
    public List<(string Name, bool Command, JsonElement Args)> Calls { get; } = [];
    public bool Offline { get; set; }

    public void On(string name, Func<JsonElement, object?> reply) => ops[name] = reply;
    public void On(string name, object? reply) => ops[name] = _ => reply;

    public JsonElement[] Args(string name) => Calls.Where(c => c.Name == name).Select(c => c.Args).ToArray();
    public JsonElement Last(string name) => Args(name).Last();

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct)
    {
        // Offline makes every request fail as a transport error before anything is recorded.
        if (Offline) throw new HttpRequestException("No route to host");
        var path = request.RequestUri!.AbsolutePath;
        // The path holds /app/v1/, one letter, a slash and the escaped name. For
        // /app/v1/c/partner.demo.close, the letter at at+8 is c, marking a command, and the name
        // starts at at+10.
        var at = path.IndexOf("/app/v1/", StringComparison.Ordinal);
        var name = Uri.UnescapeDataString(path[(at + 10)..]);
        // Every request must carry a JSON body. Clone keeps the arguments readable after the
        // parsed document goes.
        var args = JsonDocument.Parse(await request.Content!.ReadAsStringAsync(ct)).RootElement.Clone();
        // Calls is locked because requests may arrive on several threads at once.
        lock (Calls) Calls.Add((name, path[at + 8] == 'c', args));
        // An unknown operation is recorded, then refused with a 404 problem reply of type
        // app.unknown.
        if (!ops.TryGetValue(name, out var op))
            return new HttpResponseMessage(HttpStatusCode.NotFound)
            {
                Content = new StringContent("{\"title\":\"Unknown operation.\",\"type\":\"app.unknown\"}", Encoding.UTF8, "application/problem+json"),
            };
        // A null reply becomes 204 No Content. Anything else is serialised by its runtime type
        // with AppJson.Options.
        var reply = op(args);
        return reply is null
            ? new HttpResponseMessage(HttpStatusCode.NoContent)
            : new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(JsonSerializer.Serialize(reply, reply.GetType(), AppJson.Options), Encoding.UTF8, "application/json"),
            };
    }
}

/// <summary>A phone with a camera roll of one file, a location fix, and its own folder.</summary>
public sealed class TestDevice : IPartnerDevice
{
    /// <summary>
    /// The secure store, kept only in memory.
    /// </summary>
    readonly Dictionary<string, string> store = [];
    public List<string> Dialled { get; } = [];
    public bool Casting { get; set; }
    /// <summary>
    /// The single file that both the camera and the document picker return.
    /// </summary>
    public PickedFile File { get; set; } = new("pan.jpg", "image/jpeg", [0xFF, 0xD8, 1, 2, 3]);
    public GeoFix? Fix { get; set; } = new(12.97m, 77.59m, 15);

    public Task<string> DeviceKeyAsync() => Task.FromResult("device-key-1");
    public string DeviceName => "Test phone";
    public string Platform => "Android";
    public string AppVersion => "1.0";
    public bool LooksRooted() => false;
    public bool HasScreenLock() => true;
    public void SecureScreen(bool on) { }
    public bool IsCasting() => Casting;
    /// <summary>When set, the location is read only once the test completes it.</summary>
    public TaskCompletionSource<GeoFix?>? Locating { get; set; }
    /// <summary>
    /// When a test sets Locating, the location is held until the test completes that source.
    /// Otherwise Fix is returned at once, whatever the timeout.
    /// </summary>
    public Task<GeoFix?> LocationAsync(TimeSpan timeout) => Locating?.Task ?? Task.FromResult(Fix);
    public Task DialAsync(string number) { Dialled.Add(number); return Task.CompletedTask; }
    /// <summary>
    /// Dialled records WhatsApp messages too, prefixed wa: and joined with the text.
    /// </summary>
    public Task WhatsAppAsync(string number, string text) { Dialled.Add("wa:" + number + ":" + text); return Task.CompletedTask; }
    public Task<PickedFile?> TakePhotoAsync() => Task.FromResult<PickedFile?>(File);
    public Task<PickedFile?> PickDocumentAsync() => Task.FromResult<PickedFile?>(File);
    public Task<string?> SecureGetAsync(string key) => Task.FromResult(store.GetValueOrDefault(key));
    public Task SecureSetAsync(string key, string value)
    {
        // A null value removes the key, so a later read gives null.
        if (value is null) store.Remove(key); else store[key] = value;
        return Task.CompletedTask;
    }
    /// <summary>
    /// Each device gets a fresh folder under the temp path, deleted when the rig is disposed.
    /// </summary>
    public string DataFolder { get; } = Path.Combine(Path.GetTempPath(), "alnotra-partner-test-" + Guid.NewGuid().ToString("N"));
}

/// <summary>The app platform: pages opened outside the app and the clipboard are kept.</summary>
public sealed class TestPlatform : IAppPlatform
{
    public List<string> Opened { get; } = [];
    public List<string> Copied { get; } = [];
    public string Platform => "Android";
    public string Version => "1.0";
    /// <summary>
    /// Opened keeps every external URL so a test can check what was opened.
    /// </summary>
    public Task OpenExternalAsync(string url) { Opened.Add(url); return Task.CompletedTask; }
    public Task OpenCheckoutAsync(string? url, string? postHtml = null) => Task.CompletedTask;
    /// <summary>
    /// Nothing is saved, and null is returned.
    /// </summary>
    public Task<string?> SaveFileAsync(OpsFile file) => Task.FromResult<string?>(null);
    public Task CopyAsync(string text) { Copied.Add(text); return Task.CompletedTask; }
    public Task<bool> UnlockAsync(string reason) => Task.FromResult(true);
    public Task<bool> CanLockAsync() => Task.FromResult(false);
}
