using Alnotra.Ops.Ui.Services;

namespace Alnotra.PartnerApp;

/// <summary>The MAUI application: one window showing the Blazor shell under the Alnotra title bar.</summary>
public sealed class App : Application
{
    private readonly AppLock _lock;

    public App(AppLock appLock) => _lock = appLock;

    /// <summary>
    /// The window tells the app lock when the app leaves the screen (Stopped) and when it comes
    /// back (Resumed), so the time away is measured from the first and checked on the second.
    /// </summary>
    protected override Window CreateWindow(IActivationState? activationState)
    {
        var window = new Window(new MainPage())
        {
            Title = "Alnotra Partner",
            TitleBar = AlnotraTitleBar.Create("Partner"),
        };
        window.Stopped += (_, _) => _lock.OnBackground();
        window.Resumed += (_, _) => _lock.OnForeground();
        return window;
    }
}
