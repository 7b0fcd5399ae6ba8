// Part of the web host that stands in for the MAUI window, in the web host only. Each browser
// connection (circuit) hands its script runtime to the platform stand-in, and tells the app lock
// when the page is hidden and shown again, as the window's lifecycle does on a device.
using Microsoft.AspNetCore.Components.Server.Circuits;
using Microsoft.JSInterop;
using Alnotra.Ops.Ui.Services;

namespace Alnotra.Stubs.WebHost;

public sealed class BrowserCircuit(IJSRuntime js, BrowserPlatform platform, AppLock appLock) : CircuitHandler, IDisposable
{
    private DotNetObjectReference<BrowserCircuit>? _self;

    public override async Task OnCircuitOpenedAsync(Circuit circuit, CancellationToken cancellationToken)
    {
        platform.Attach(js);
        _self = DotNetObjectReference.Create(this);
        try { await js.InvokeVoidAsync("webHost.watchVisibility", cancellationToken, _self); }
        catch (JSException) { }
    }

    public override Task OnCircuitClosedAsync(Circuit circuit, CancellationToken cancellationToken)
    {
        platform.Detach(js);
        return Task.CompletedTask;
    }

    [JSInvokable]
    public void PageHidden() => appLock.OnBackground();

    [JSInvokable]
    public void PageShown() => appLock.OnForeground();

    public void Dispose() => _self?.Dispose();
}
