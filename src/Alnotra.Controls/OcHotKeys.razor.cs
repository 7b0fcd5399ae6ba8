using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Alnotra.Controls.Services;

namespace Alnotra.Controls;

/// <summary>
/// Handles application-wide keystrokes. The script binds the chords and calls back with the
/// chord that was pressed, which is routed to its action.
/// </summary>
public class OcHotKeys : ComponentBase, IAsyncDisposable
{
    /// <summary>
    /// Keys this instance's bindings in script, so several instances can attach and detach
    /// independently.
    /// </summary>
    private readonly string _id = "oc-hk-" + Guid.NewGuid().ToString("N")[..10];

    private Dictionary<string, HotKey> _map = new(StringComparer.Ordinal);
    private DotNetObjectReference<OcHotKeys>? _self;
    private string _signature = string.Empty;
    private bool _attached;
    private bool _dirty;

    /// <summary>The chords the host claims and what each does.</summary>
    [Parameter] public IReadOnlyList<HotKey> Keys { get; set; } = Array.Empty<HotKey>();

    /// <summary>
    /// Releases every chord while leaving the component in place, so that shortcuts owned
    /// elsewhere are not swallowed. Settable at any time.
    /// </summary>
    [Parameter] public bool Disabled { get; set; }

    [Inject] private OcJs Js { get; set; } = default!;

    /// <inheritdoc />
    protected override void OnParametersSet()
    {
        // Rebuilt on every parameter pass. A repeated Combo keeps the last entry, and the ordinal
        // comparer treats chords differing only in case as distinct.
        var map = new Dictionary<string, HotKey>(StringComparer.Ordinal);

        // Disabled leaves the map empty, so the update sends an empty list. The chords are
        // released but the script attachment stays.
        if (!Disabled)
        {
            foreach (var key in Keys)
            {
                map[key.Combo] = key;
            }
        }

        // Sorted so that reordering Keys is not a change. Replacing an action under the same chord
        // needs no script call, because the map is swapped anyway.
        string signature = string.Join(",", map.Keys.OrderBy(k => k, StringComparer.Ordinal));

        _dirty = signature != _signature;
        _signature = signature;
        _map = map;
    }

    /// <inheritdoc />
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Attach once, and update whenever the bound set has changed rather than attaching again.
        if (!_attached)
        {
            // Set before the await, so a render finishing while attach is pending takes the update
            // branch instead of attaching twice.
            _attached = true;
            // The attach call already carries the current chords, so a pending update is
            // redundant.
            _dirty = false;
            _self = DotNetObjectReference.Create(this);

            await JsSafe.RunAsync(async () => await Js.InvokeVoidAsync(
                "attachHotkeys", _id, _self, _map.Keys.ToArray()));
        }
        else if (_dirty)
        {
            _dirty = false;

            await JsSafe.RunAsync(async () => await Js.InvokeVoidAsync(
                "updateHotkeys", _id, _map.Keys.ToArray()));
        }
    }

    /// <summary>Called from script. Routes the chord to its action.</summary>
    [JSInvokable]
    public Task OnHotKey(string combo) => InvokeAsync(async () =>
    {
        // A chord no longer in the map is ignored.
        if (_map.TryGetValue(combo, out var key))
        {
            // Run as an event of the component that wrote the action, so the host, where the new
            // state is known, renders again afterwards.
            await EventCallback.Factory.Create(this, key.Action).InvokeAsync();
        }
    });

    /// <inheritdoc />
    public async ValueTask DisposeAsync()
    {
        if (_attached)
        {
            await JsSafe.RunAsync(async () => await Js.InvokeVoidAsync("detachHotkeys", _id));
        }

        // Disposed after the detach call, so the callback target lives as long as the binding.
        _self?.Dispose();
    }
}
