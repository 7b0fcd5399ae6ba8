// Stand-in for the WinUI window Microsoft.UI.Xaml.Window and its WindowActivatedEventArgs
// (Windows App SDK, which no registry here serves for plain net10.0): only the members the
// partner app calls.
namespace Microsoft.UI.Xaml;

/// <summary>Stand-in: a top-level WinUI window.</summary>
public class Window
{
    /// <summary>The app window behind this window: its presenter and title bar.</summary>
    public Microsoft.UI.Windowing.AppWindow AppWindow { get; } = new();
}

/// <summary>Stand-in: what a window's Activated event carries.</summary>
public sealed class WindowActivatedEventArgs
{
}
