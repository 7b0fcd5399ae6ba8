// A stand-in for the MAUI window, for development only; not the product. BlazorWebView for MAUI
// cannot run here, so this ASP.NET Core host does its part: it registers what the MAUI shell's
// MauiProgram.CreateMauiApp registers, through the project's own AddOpsClient, AddOpsUi and
// AddPartnerApp, with stand-ins only for what the device gives (the stores, IAppPlatform,
// IPartnerDevice), and renders OpsRoot over interactive server rendering. /gallery renders the
// controls library's own demo.
//
// The app's services are singletons, as on a device: the host serves one user at a time. Every
// browser tab shares one signed-in app; the browser that connected last is the one the platform
// and device stand-ins talk to.
using Alnotra.Ops.Client;
using Alnotra.Ops.Ui.Services;
using Alnotra.Partner.Ui;
using Alnotra.Partner.Ui.Services;
using Alnotra.Stubs.WebHost;
using Alnotra.Stubs.WebHost.Components;
using Microsoft.AspNetCore.Components.Server.Circuits;

var builder = WebApplication.CreateBuilder(args);
// The app's scripts, styles and images come from the referenced Razor libraries.
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();

// What the device keeps: settings and tokens live as long as this process.
var store = new MemoryStore();
builder.Services.AddSingleton<ISettingsStore>(store);
builder.Services.AddSingleton<ITokenStore>(store);
builder.Services.AddSingleton<BrowserPlatform>();
builder.Services.AddSingleton<IAppPlatform>(sp => sp.GetRequiredService<BrowserPlatform>());
// Each browser connection hands the platform its script runtime.
builder.Services.AddScoped<CircuitHandler, BrowserCircuit>();

// The two HttpClients, as MauiProgram builds them.
builder.Services.AddSingleton(sp =>
{
    var server = sp.GetRequiredService<OpsServer>();
    var client = new HttpClient(new HttpClientHandler
    {
        ServerCertificateCustomValidationCallback = (request, _, _, errors) =>
        {
            if (errors == System.Net.Security.SslPolicyErrors.None) return true;
            return request.RequestUri is { } uri
                && server.TrustsDevelopmentCertificateFor(uri);
        }
    })
    {
        Timeout = TimeSpan.FromSeconds(100),
    };
    return client;
});
builder.Services.AddSingleton(sp =>
{
    var server = sp.GetRequiredService<OpsServer>();
    return new OpsFileHttp(new HttpClient(new HttpClientHandler
    {
        AllowAutoRedirect = false,
        ServerCertificateCustomValidationCallback = (request, _, _, errors) =>
        {
            if (errors == System.Net.Security.SslPolicyErrors.None) return true;
            return request.RequestUri is { } uri
                && server.TrustsDevelopmentCertificateFor(uri);
        }
    })
    {
        Timeout = TimeSpan.FromSeconds(100),
    });
});

builder.Services.AddOpsClient(new OpsAppOptions
{
    AppName = "Alnotra Partner",
    TrustLine = "One Alnotra account for your partner firm, your sales and your customers.",
    ClientId = "alnotra-partner-app",
    RedirectUri = "in.vellera.partner:/callback",
    DeviceName = $"Alnotra Partner on Browser - {Environment.MachineName}",
},
    "localhost");

builder.Services.AddOpsUi();
builder.Services.AddSingleton<IPartnerDevice, BrowserDevice>();
builder.Services.AddPartnerApp();

var app = builder.Build();

// The server the app starts on, as if chosen once in its server settings (Host:Server names a
// preset); the app's own settings screen changes it as usual.
var server = app.Services.GetRequiredService<OpsServer>();
if (server.Presets.FirstOrDefault(p => p.Name == app.Configuration["Host:Server"]) is { } preset)
    server.Set(preset);

// The field outbox's folder lasts as long as the process, as the stores do.
var device = app.Services.GetRequiredService<IPartnerDevice>();
app.Lifetime.ApplicationStopped.Register(() =>
{
    var folder = Path.GetDirectoryName(device.DataFolder)!;
    try { if (Directory.Exists(folder)) Directory.Delete(folder, true); }
    catch (IOException) { }
});

app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();

app.Lifetime.ApplicationStarted.Register(() =>
    app.Logger.LogInformation("Alnotra Partner web host: open {Url} (the controls gallery at {Url}/gallery); server: {Server}.",
        app.Urls.FirstOrDefault(), app.Urls.FirstOrDefault(), server.Current.Name));

app.Run();
