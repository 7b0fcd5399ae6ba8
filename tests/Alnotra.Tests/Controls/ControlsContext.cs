using Alnotra.Controls;
using Bunit;
using Microsoft.Extensions.DependencyInjection;

namespace Alnotra.Tests.Controls;

/// <summary>A bUnit context joined as a host joins the controls: AddAlnotraControls, the script
/// module answering loosely, and a clock stopped at 10 February 2025.</summary>
public abstract class ControlsContext : BunitContext, IAsyncLifetime
{
    protected const string ModulePath = "./_content/Alnotra.Controls/alnotra-controls.js";
    protected static readonly DateOnly Today = new(2025, 2, 10);

    protected BunitJSModuleInterop Module { get; }

    protected ControlsContext()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        Module = JSInterop.SetupModule(ModulePath);
        Services.AddSingleton<TimeProvider>(new StoppedClock(new DateTimeOffset(Today, new TimeOnly(10, 0), TimeSpan.Zero)));
        Services.AddAlnotraControls();
    }

    // OcJs is only IAsyncDisposable, so the container must be disposed asynchronously.
    Task IAsyncLifetime.InitializeAsync() => Task.CompletedTask;
    Task IAsyncLifetime.DisposeAsync() => DisposeAsync().AsTask();

    private sealed class StoppedClock(DateTimeOffset now) : TimeProvider
    {
        public override DateTimeOffset GetUtcNow() => now;
        public override TimeZoneInfo LocalTimeZone => TimeZoneInfo.Utc;
    }
}

/// <summary>A line for the grid and the draft tests; all empty means blank.</summary>
public sealed class TestLine
{
    public string? Name { get; set; }
    public decimal? Qty { get; set; }
    public bool Blank => Name is null && Qty is null;
}
