// A stand-in for the device's IAppPlatform (MauiAppPlatform on a device), in the web host only.
// It does the platform's jobs in the browser's terms through wwwroot/webhost.js: links open in a
// new tab, a checkout page in a new window, files are downloaded, text goes to the clipboard, and
// unlocking asks in a dialog on the page.
using Microsoft.JSInterop;
using Alnotra.Ops.Client;
using Alnotra.Ops.Ui.Services;

namespace Alnotra.Stubs.WebHost;

public sealed class BrowserPlatform : IAppPlatform
{
    /// <summary>
    /// The script runtime of the browser that connected last; the host serves one user at a time.
    /// </summary>
    private IJSRuntime? _js;

    public void Attach(IJSRuntime js) => _js = js;

    /// <summary>Forgets a browser that went away, unless another has connected since.</summary>
    public void Detach(IJSRuntime js)
    {
        if (ReferenceEquals(_js, js)) _js = null;
    }

    private IJSRuntime Js => _js ?? throw new InvalidOperationException("No browser is connected to the app.");

    public string Platform => "Browser";

    public string Version => typeof(BrowserPlatform).Assembly.GetName().Version?.ToString(2) + " (web)";

    public async Task OpenExternalAsync(string url)
    {
        // An HTML page passed as a data URL is shown as the in-app checkout, as on a device.
        const string dataHtml = "data:text/html;base64,";
        if (url.StartsWith(dataHtml, StringComparison.Ordinal))
        {
            try { await OpenCheckoutAsync(null, System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(url[dataHtml.Length..]))); }
            catch (FormatException) { }
            return;
        }
        if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)) return;
        await Js.InvokeVoidAsync("webHost.open", uri.AbsoluteUri);
    }

    public Task OpenCheckoutAsync(string? url, string? postHtml = null)
        => Js.InvokeVoidAsync("webHost.openPage", url, postHtml).AsTask();

    public async Task<string?> SaveFileAsync(OpsFile file)
    {
        await Js.InvokeVoidAsync("webHost.save", file.FileName, file.ContentType, Convert.ToBase64String(file.Content));
        // The browser keeps it among its downloads.
        return "Downloads/" + file.FileName;
    }

    public Task CopyAsync(string text) => Js.InvokeVoidAsync("webHost.copy", text).AsTask();

    public Task<bool> UnlockAsync(string reason) => Js.InvokeAsync<bool>("webHost.unlock", reason).AsTask();

    /// <summary>The page's own dialog is always there to ask.</summary>
    public Task<bool> CanLockAsync() => Task.FromResult(true);
}
