using System.Text.Json;
using Microsoft.JSInterop;

namespace Alnotra.Controls.Services;

/// <summary>
/// The web build's <see cref="IFileSaver" /> — a browser download.
/// </summary>
public sealed class BrowserFileSaver : IFileSaver
{
    private readonly OcJs _js;

    public BrowserFileSaver(OcJs js) => _js = js;

    public async Task<string> SaveAsync(string fileName, string contentType, byte[] content, CancellationToken ct = default)
    {
        // Bytes travel to the browser as base64 text.
        ArgumentNullException.ThrowIfNull(content);
        // A blank file name falls back to "download". For example, " " is saved as "download".
        await _js.InvokeVoidAsync("saveBase64",
            string.IsNullOrWhiteSpace(fileName) ? "download" : fileName,
            contentType,
            Convert.ToBase64String(content));

        return null; // A browser download has no path to show.
    }
}

/// <summary>
/// The web build's <see cref="IAppEnvironment" /> — a browser tab is never in
/// app mode and is always treated as online.
/// </summary>
public sealed class BrowserAppEnvironment : IAppEnvironment
{
    private readonly OcJs _js;

    public BrowserAppEnvironment(OcJs js) => _js = js;

    public bool IsApp => false;
    public string Platform => "Web";
    public string AppVersion => null;
    public bool IsOnline => true;
    /// <summary>
    /// Handlers are never stored or raised, which matches IsOnline never changing.
    /// </summary>
    public event Action OnlineChanged { add { } remove { } }

    /// <summary>
    /// Failures of the browser call surface to the caller. Unlike the draft store, this call is not
    /// wrapped in JsSafe.
    /// </summary>
    public Task OpenExternalAsync(string url) => _js.InvokeVoidAsync("openUrl", url).AsTask();
}

/// <summary>
/// The web build's <see cref="IOwnerCheck" />: it cannot check the owner, so
/// it always answers no.
/// </summary>
public sealed class NoOwnerCheck : IOwnerCheck
{
    /// <summary>
    /// Both methods answer false without any browser call, so every owner check in the web build
    /// fails.
    /// </summary>
    public Task<bool> CanAsync() => Task.FromResult(false);
    public Task<bool> VerifyAsync(string reason) => Task.FromResult(false);
}
