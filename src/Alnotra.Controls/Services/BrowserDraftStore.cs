using System.Collections.Concurrent;
using System.Text.Json;
using Microsoft.JSInterop;

namespace Alnotra.Controls.Services;

/// <summary>
/// The web build's <see cref="IDraftStore" />: drafts kept in the browser
/// under a prefixed key. Best-effort — a draft that cannot be read loads as
/// nothing.
/// </summary>
public sealed class BrowserDraftStore : IDraftStore
{
    /// <summary>
    /// The prefix keeps drafts apart from other entries in the same browser storage. For example,
    /// key "inv" is stored as "oc-draft:inv".
    /// </summary>
    private const string Prefix = "oc-draft:";

    private readonly OcJs _js;

    public BrowserDraftStore(OcJs js) => _js = js;

    public async Task SaveAsync(string key, string json, CancellationToken ct = default)
    {
        await JsSafe.RunAsync(async () => await _js.InvokeVoidAsync("draftSave", Prefix + key, json));
    }

    public async Task<string> LoadAsync(string key, CancellationToken ct = default)
    {
        // These failures, including a disconnected circuit, load as no draft. Any other exception
        // still propagates.
        try
        {
            return await _js.InvokeAsync<string>("draftLoad", Prefix + key);
        }
        catch (Exception ex) when (ex is JSException
                                       or JSDisconnectedException
                                       or TaskCanceledException
                                       or InvalidOperationException)
        {
            return null;
        }
    }

    public async Task DeleteAsync(string key, CancellationToken ct = default)
    {
        await JsSafe.RunAsync(async () => await _js.InvokeVoidAsync("draftDelete", Prefix + key));
    }
}
