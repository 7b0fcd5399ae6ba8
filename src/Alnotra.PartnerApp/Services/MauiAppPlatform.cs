using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using Alnotra.Ops.Client;
using Alnotra.Ops.Ui.Services;
using Alnotra.Partner.Ui.Services;
using Alnotra.PartnerApp.Win;

namespace Alnotra.PartnerApp.Services;

/// <summary>On-device shell services for the field-staff app.</summary>
public sealed class MauiAppPlatform : IAppPlatform
{
    private OpsServer _server;

    public MauiAppPlatform(OpsServer server) => _server = server;

    public string Platform => DeviceInfo.Current.Platform == DevicePlatform.WinUI ? "Windows" : DeviceInfo.Current.Platform.ToString();

    /// <summary>
    /// For example, version "1.4" with build "27" gives "1.4 (27)".
    /// </summary>
    public string Version => AppInfo.Current.VersionString + " (" + AppInfo.Current.BuildString + ")";

    public async Task OpenExternalAsync(string url)
    {
        // An HTML page passed as a data URL can't be navigated to as a `url`, so it's unwrapped
        // and shown in the in-app checkout.
        const string dataHtml = "data:text/html;base64,";
        // The prefix match is ordinal and case-sensitive, so a data URL spelled in other casing is
        // not unwrapped here and goes on to the launcher instead.
        if (url.StartsWith(dataHtml, StringComparison.Ordinal))
        {
            // Malformed base64 is ignored and nothing opens. A data URL never reaches the browser
            // or launcher.
            try { await OpenCheckoutAsync(null, System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(url[dataHtml.Length..]))); }
            catch (FormatException) { }
            return;
        }
        if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)) return;
        try
        {
            if ((uri.Scheme == "http" || uri.Scheme == "https") && IsPaymentPage(uri))
                await OpenCheckoutAsync(url);
            else if (uri.Scheme == "http" || uri.Scheme == "https")
                await Browser.Default.OpenAsync(uri, BrowserLaunchMode.External);
            else
                await Launcher.Default.OpenAsync(uri);
        }
        catch (Exception) { /* no browser/handler available; swallow rather than crash the flow */ }
    }

    /// <summary>A payment-gateway page, judged against the tenant's API host.</summary>
    public bool IsPaymentPage(Uri uri) => Checkout.IsPaymentPage(uri, ApiHost());

    private string ApiHost()
    {
        // The console origin is console.<tenant host>; the API is api.<tenant host>.
        var consoleUrl = _server.Current.ConsoleUrl;
        // For example, console.example.com gives api.example.com. A console URL that doesn't parse
        // or lacks the "console." prefix gives null.
        return Uri.TryCreate(consoleUrl, UriKind.Absolute, out var u) && u.Host.StartsWith("console.", StringComparison.OrdinalIgnoreCase)
            ? "api." + u.Host["console.".Length..]
            : null;
    }

    private static string HostOf(string url) => Uri.TryCreate(url, UriKind.Absolute, out var u) ? u.Host : null;

    /// <summary>Open a payment page in the in-app checkout view.</summary>
    public Task OpenCheckoutAsync(string url, string postHtml = null) => MainThread.InvokeOnMainThreadAsync(async () =>
    {
        // The checkout needs a MAUI page to host it. Without one, a page with a URL opens in the
        // system's browser instead.
        if (Application.Current?.Windows.FirstOrDefault()?.Page is not { } page)
        {
            if (url != null) await Browser.Default.OpenAsync(url, BrowserLaunchMode.External);
            return;
        }
        // Only one checkout is shown at a time. A second request while one is already on the modal
        // stack is dropped.
        if (page.Navigation.ModalStack.OfType<CheckoutPage>().Any()) return;
        var checkout = new CheckoutPage(url, postHtml,
            new[] { HostOf(_server.Current.ConsoleUrl), HostOf(_server.Current.AdminUrl) });
        await page.Navigation.PushModalAsync(checkout);
    });

    public async Task<string> SaveFileAsync(OpsFile file)
    {
        // Characters the OS forbids in file names become '_', so "a/b.pdf" is saved as "a_b.pdf".
        // The launcher still receives the original name as its title.
        var clean = new string(file.FileName.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());
        var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
        Directory.CreateDirectory(folder);
        var path = UniquePath(folder, clean);
        await File.WriteAllBytesAsync(path, file.Content);
        // The file is already written by this point. If opening it throws, the file stays on disk
        // and the exception reaches the caller.
        await Launcher.Default.OpenAsync(new OpenFileRequest(file.FileName, new ReadOnlyFile(path, file.ContentType)));
        return path;
    }

    private static string UniquePath(string folder, string name)
    {
        var path = Path.Combine(folder, name);
        var baseName = Path.GetFileNameWithoutExtension(name);
        var ext = Path.GetExtension(name);
        var i = 1;
        while (File.Exists(path)) path = Path.Combine(folder, $"{baseName} ({i++}){ext}");
        return path;
    }

    public Task CopyAsync(string text) => Clipboard.Default.SetTextAsync(text);

    public Task<bool> UnlockAsync(string reason) => WindowsUnlock.UnlockAsync(reason);

    /// <summary>Whether <see cref="UnlockAsync"/> can check anything on this device.</summary>
    public Task<bool> CanLockAsync() => WindowsUnlock.CanLockAsync();
}
