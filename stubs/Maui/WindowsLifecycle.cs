// Stand-in for the Windows lifecycle events of Microsoft.Maui.LifecycleEvents
// (IWindowsLifecycleBuilder, WindowsLifecycle, AddWindows, OnWindowCreated, OnActivated), which
// Microsoft.Maui.Core has only in its Windows build. The handlers are registered with the
// lifecycle builder under the event's name as on Windows; nothing raises them on plain net10.0.
using System.Runtime.CompilerServices;

namespace Microsoft.Maui.LifecycleEvents;

/// <summary>Stand-in: the lifecycle builder for the Windows events.</summary>
public interface IWindowsLifecycleBuilder : ILifecycleBuilder
{
}

/// <summary>Stand-in: the Windows lifecycle events' handler shapes.</summary>
public static class WindowsLifecycle
{
    public delegate void OnWindowCreated(Microsoft.UI.Xaml.Window window);

    public delegate void OnActivated(Microsoft.UI.Xaml.Window window, Microsoft.UI.Xaml.WindowActivatedEventArgs args);
}

/// <summary>Stand-in: adds the Windows events to the app's lifecycle builder.</summary>
public static class WindowsLifecycleExtensions
{
    public static ILifecycleBuilder AddWindows(this ILifecycleBuilder builder, Action<IWindowsLifecycleBuilder> configureDelegate)
    {
        configureDelegate?.Invoke(new WindowsBuilder(builder));
        return builder;
    }

    sealed class WindowsBuilder(ILifecycleBuilder builder) : IWindowsLifecycleBuilder
    {
        public void AddEvent<TDelegate>(string eventName, TDelegate action) where TDelegate : Delegate
            => builder.AddEvent(eventName, action);
    }
}

/// <summary>Stand-in: the Windows events a handler can be given for.</summary>
public static class WindowsLifecycleBuilderExtensions
{
    public static IWindowsLifecycleBuilder OnWindowCreated(this IWindowsLifecycleBuilder lifecycle, WindowsLifecycle.OnWindowCreated del)
        => lifecycle.OnEvent(del);

    public static IWindowsLifecycleBuilder OnActivated(this IWindowsLifecycleBuilder lifecycle, WindowsLifecycle.OnActivated del)
        => lifecycle.OnEvent(del);

    static IWindowsLifecycleBuilder OnEvent<TDelegate>(this IWindowsLifecycleBuilder lifecycle, TDelegate del,
        [CallerMemberName] string? eventName = null) where TDelegate : Delegate
    {
        lifecycle.AddEvent(eventName ?? typeof(TDelegate).Name, del);
        return lifecycle;
    }
}
