using System.Text.Json;
using Microsoft.AspNetCore.Components;
using Alnotra.Controls.Services;

namespace Alnotra.Controls;

/// <summary>
/// Keeps a form's model as a draft while it changes, so an interrupted entry can be taken up
/// again. Renders nothing.
///
/// <para>After the first render it looks for a draft under <see cref="Key"/> and offers one it
/// finds through <see cref="OnDraftFound"/>; from then on, every <see cref="Interval"/> the model
/// is written as JSON to the <see cref="IDraftStore"/> - only when it differs from what was last
/// kept. <see cref="ClearAsync"/> drops the draft once the real save has happened.</para>
/// </summary>
public class OcDraftAutosave<TModel> : ComponentBase, IAsyncDisposable
{
    [Inject] private IDraftStore Store { get; set; } = default!;

    /// <summary>The draft's name in the store; one per form.</summary>
    [Parameter, EditorRequired] public string Key { get; set; } = string.Empty;

    /// <summary>The model to keep. Read on each tick, so edits inside the same object count.</summary>
    [Parameter] public TModel? Model { get; set; }

    /// <summary>A draft from earlier was found; the page decides whether to take it.</summary>
    [Parameter] public EventCallback<TModel> OnDraftFound { get; set; }

    /// <summary>How often the model is looked at. Five seconds.</summary>
    [Parameter] public TimeSpan Interval { get; set; } = TimeSpan.FromSeconds(5);

    private readonly CancellationTokenSource _stop = new();
    /// <summary>The JSON last written, or the model as it stood when nothing needed writing.</summary>
    private string? _kept;
    private bool _started;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The store may need the browser, which is there only once the page has rendered.
        if (!firstRender) return;

        var json = await Store.LoadAsync(Key, _stop.Token);
        var draft = Read(json);
        if (draft is not null)
        {
            // The draft stands as kept, so taking it up does not write it straight back.
            _kept = json;
            await OnDraftFound.InvokeAsync(draft);
        }
        else
        {
            // An untouched form is not a draft: only a change from here on is written.
            _kept = Write(Model);
        }

        if (!_started && !_stop.IsCancellationRequested)
        {
            _started = true;
            _ = RunAsync(_stop.Token);
        }
    }

    private async Task RunAsync(CancellationToken ct)
    {
        using var timer = new PeriodicTimer(Interval);
        try
        {
            while (await timer.WaitForNextTickAsync(ct))
            {
                // The model belongs to the page's renderer; it is read there, never mid-edit.
                await InvokeAsync(() => SaveIfChangedAsync(ct));
            }
        }
        catch (OperationCanceledException) { }
        catch (ObjectDisposedException) { }
    }

    private async Task SaveIfChangedAsync(CancellationToken ct)
    {
        var json = Write(Model);
        if (json is null || json == _kept) return;
        try
        {
            await Store.SaveAsync(Key, json, ct);
            _kept = json;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // A draft is best-effort: a failed write is tried again on the next tick.
        }
    }

    /// <summary>Drops the stored draft. The model on screen stays as it is, and is written again
    /// only once it changes.</summary>
    public async Task ClearAsync()
    {
        _kept = Write(Model);
        await Store.DeleteAsync(Key);
    }

    private static string? Write(TModel? model) =>
        model is null ? null : JsonSerializer.Serialize(model);

    private static TModel? Read(string? json)
    {
        if (string.IsNullOrWhiteSpace(json)) return default;
        try
        {
            return JsonSerializer.Deserialize<TModel>(json);
        }
        catch (JsonException)
        {
            // A draft from an older shape of the model is no draft.
            return default;
        }
    }

    public ValueTask DisposeAsync()
    {
        _stop.Cancel();
        _stop.Dispose();
        return ValueTask.CompletedTask;
    }
}
