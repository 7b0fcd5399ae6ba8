using Microsoft.JSInterop;

namespace Alnotra.Controls.Services;

/// <summary>
/// Imports the library module once per instance on first use and releases it in DisposeAsync.
/// </summary>
public sealed class OcJs : IAsyncDisposable
{
    private const string ModulePath = "./_content/Alnotra.Controls/alnotra-controls.js";

    private readonly IJSRuntime _js;
    private Lazy<Task<IJSObjectReference>> _module;

    public OcJs(IJSRuntime js)
    {
        _js = js;
        _module = NewLoader();
    }

    /// <summary>
    /// Lazy's default mode runs the factory once, so concurrent first callers share one import
    /// task.
    /// </summary>
    private Lazy<Task<IJSObjectReference>> NewLoader() =>
        new(() => _js.InvokeAsync<IJSObjectReference>("import", ModulePath).AsTask());

    public Task<IJSObjectReference> ModuleAsync()
    {
        // A faulted memo fails forever, so forgetting one is what lets the next caller retry.
        if (_module.IsValueCreated && _module.Value.IsFaulted)
        {
            _module = NewLoader();
        }
        return _module.Value;
    }

    // The two helpers a consumer is meant to use: each loads the module first, then calls into it.
    public async ValueTask InvokeVoidAsync(string identifier, params object?[]? args)
    {
        var module = await ModuleAsync().ConfigureAwait(false);
        await module.InvokeVoidAsync(identifier, args).ConfigureAwait(false);
    }

    public async ValueTask<T> InvokeAsync<T>(string identifier, params object?[]? args)
    {
        var module = await ModuleAsync().ConfigureAwait(false);
        return await module.InvokeAsync<T>(identifier, args).ConfigureAwait(false);
    }

    public async ValueTask DisposeAsync()
    {
        // Reading Value here would start an import only to dispose it, so an untouched loader is
        // left alone.
        if (!_module.IsValueCreated) return;
        try
        {
            var module = await _module.Value.ConfigureAwait(false);
            await module.DisposeAsync().ConfigureAwait(false);
        }
        // The lifecycle-teardown race, absorbed at the one place that owns the module.
        catch (JSDisconnectedException) { }
        catch (TaskCanceledException) { }
    }
}
