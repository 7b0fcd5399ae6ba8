/*
 * Builds the Alnotra Partner app by registering the Blazor WebView, Windows window hooks, stores,
 * HTTP clients and the Ops and Partner service sets on one builder, then building it. On Windows,
 * each new window gets its caption buttons coloured and is maximized, and the colours are set
 * again on every activation. Both HTTP clients accept a certificate with policy errors only when
 * OpsServer trusts the development certificate for that request's URI. OpsServer is resolved
 * inside the factories, so it is looked up only when a client is first requested.
 */
using Microsoft.Maui.LifecycleEvents;

using Alnotra.Ops.Client;
using Alnotra.Ops.Ui.Services;
using Alnotra.Partner.Ui;
using Alnotra.Partner.Ui.Services;
using Alnotra.PartnerApp.Services;

namespace Alnotra.PartnerApp;

/// <summary>Composition root for Alnotra Partner.</summary>
public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .ConfigureFonts(_ => { });

        builder.Services.AddMauiBlazorWebView();

        builder.ConfigureLifecycleEvents(events =>
        {
            events.AddWindows(windows => windows
                .OnWindowCreated(window =>
                {
                    AlnotraTitleBar.ColourCaptionButtons(window);

                    // Only an overlapped presenter can be maximized, so a window with any other
                    // presenter keeps its size.
                    if (window.AppWindow?.Presenter is Microsoft.UI.Windowing.OverlappedPresenter presenter)
                        presenter.Maximize();
                })
                .OnActivated((window, _) => AlnotraTitleBar.ColourCaptionButtons(window)));
        });

        var prefs = new PreferencesStore();
        // The store is registered as an existing instance, so the container hands out this same
        // object and never constructs one.
        builder.Services.AddSingleton<ISettingsStore>(prefs);
        builder.Services.AddSingleton<ITokenStore, SecureTokenStore>();
        builder.Services.AddSingleton<IAppPlatform, MauiAppPlatform>();
        builder.Services.AddSingleton(sp =>
        {
            var server = sp.GetRequiredService<OpsServer>();
            return new HttpClient(new HttpClientHandler
            {
                ServerCertificateCustomValidationCallback = (request, _, _, errors) =>
                {
                    // Otherwise trust only the development certificate the server vouches for.
                    if (errors == System.Net.Security.SslPolicyErrors.None) return true;
                    // A request with no URI is always rejected once the certificate has errors.
                    return request.RequestUri is { } uri
                        && server.TrustsDevelopmentCertificateFor(uri);
                }
            })
            {
                Timeout = TimeSpan.FromSeconds(100),
            };
        });

        // The file HTTP client never follows a redirect; it trusts the development
        // certificate the same way as the shared client.
        builder.Services.AddSingleton(sp =>
        {
            var server = sp.GetRequiredService<OpsServer>();
            // This factory repeats the shared client's certificate check, but uses a separate
            // handler so that redirects can be turned off here only.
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
            DeviceName = DeviceLabel(),
        },
            DeviceInfo.Current.Platform == DevicePlatform.Android ? "10.0.2.2" : "localhost");

        builder.Services.AddOpsUi();
        builder.Services.AddSingleton<IPartnerDevice, MauiPartnerDevice>();
        builder.Services.AddPartnerApp();

        return builder.Build();
    }

    /// <summary>Dev-only: find the build logs folder beside the solution file.</summary>
    private static string? FindBuildLogs()
    {
        // The search walks up from the app's base folder and stops at the first folder holding
        // both the solution file and build/logs, or returns null after the root.
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (dir != null)
        {
            var logs = Path.Combine(dir.FullName, "build", "logs");
            if (File.Exists(Path.Combine(dir.FullName, "AlnotraOps.slnx")) && Directory.Exists(logs))
                return logs;
            dir = dir.Parent;
        }
        return null;
    }

    private static string DeviceLabel()
    {
        try
        {
            var info = DeviceInfo.Current;
            // A blank device name falls back to the machine name, e.g. "Alnotra Partner on Windows -
            // WORKSTATION".
            var model = string.IsNullOrWhiteSpace(info.Name) ? Environment.MachineName : info.Name;
            // WinUI is shown as "Windows", and any other platform uses its own name, such as
            // "Android".
            var platform = info.Platform == DevicePlatform.WinUI ? "Windows" : info.Platform.ToString();
            return $"Alnotra Partner on {platform} - {model}";
        }
        catch (Exception)
        {
            // If reading the device info throws, the label keeps only the machine name and leaves
            // out the platform.
            return $"Alnotra Partner on {Environment.MachineName}";
        }
    }
}
