using Microsoft.JSInterop;

namespace Alnotra.Controls.Services;

/// <summary>
/// Fire-and-forget JS calls that must not blow up when the connection is gone, the
/// call is cancelled, or JS interop is not available in the current phase.
/// Usage: <c>_ = JsSafe.RunAsync(() => m.InvokeVoidAsync("foo", args).AsTask());</c>
/// </summary>
internal static class JsSafe
{
    /// <summary>
    /// Only the listed exceptions are swallowed. Any other exception still faults the returned
    /// task.
    /// </summary>
    public static async Task RunAsync(Func<Task> call)
    {
        try { await call().ConfigureAwait(false); }
        catch (JSDisconnectedException) { }
        catch (TaskCanceledException) { }
        catch (ObjectDisposedException) { }
        catch (InvalidOperationException) { } // late/non-interactive-phase JS interop
    }
}
