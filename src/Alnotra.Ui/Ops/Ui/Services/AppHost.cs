namespace Alnotra.Ops.Ui.Services;

/// <summary>The way a screen reaches things a screen should not hold.</summary>
///
/// <remarks>
/// <para>The services the app was started with, and hooks the app sets at startup: restarting
/// the host, opening a screen, and refreshing the current one.</para>
/// </remarks>
public static class AppHost
{
    private static IServiceProvider? _services;

    /// <summary>Restarts the host — discovery, services and all — for a new API address.</summary>
    public static Func<Task>? Restart { get; set; }

    /// <summary>Opens a screen of the app as if the user had asked for it.</summary>
    public static Action<string>? Open { get; set; }

    /// <summary>Re-runs the data a screen has already been given.</summary>
    public static Action? Refresh { get; set; }

    /// <summary>The app's service provider — its singletons — for things a screen obtains rather
    /// than being handed.</summary>
    public static IServiceProvider Services
    {
        // Reading before startup throws rather than returning null, so a lookup made too early
        // fails where it is made. Setting has no check, so a later start replaces the provider.
        get => _services ?? throw new InvalidOperationException("The app is not started.");
        set => _services = value;
    }
}
