// Stand-in for Microsoft.UI.Windowing.AppWindow, AppWindowPresenter, OverlappedPresenter and
// AppWindowTitleBar (Windows App SDK, which no registry here serves for plain net10.0): only the
// members the partner app calls. They hold what is set on them; nothing is drawn.
using WColor = Windows.UI.Color;

namespace Microsoft.UI.Windowing;

/// <summary>Stand-in: the app window of a WinUI window.</summary>
public class AppWindow
{
    /// <summary>An app window opens with an overlapped (resizable) presenter.</summary>
    public AppWindowPresenter Presenter { get; } = new OverlappedPresenter();

    public AppWindowTitleBar TitleBar { get; } = new();
}

/// <summary>Stand-in: how an app window is presented.</summary>
public class AppWindowPresenter
{
}

/// <summary>Stand-in: the presenter of an ordinary window that can be maximised.</summary>
public class OverlappedPresenter : AppWindowPresenter
{
    /// <summary>Nothing is drawn here, so there is nothing to maximise.</summary>
    public void Maximize() { }
}

/// <summary>Stand-in: the system title bar's caption button colours.</summary>
public class AppWindowTitleBar
{
    public WColor? ButtonBackgroundColor { get; set; }
    public WColor? ButtonInactiveBackgroundColor { get; set; }
    public WColor? ButtonForegroundColor { get; set; }
    public WColor? ButtonInactiveForegroundColor { get; set; }
    public WColor? ButtonHoverBackgroundColor { get; set; }
    public WColor? ButtonHoverForegroundColor { get; set; }
    public WColor? ButtonPressedBackgroundColor { get; set; }
    public WColor? ButtonPressedForegroundColor { get; set; }
}
