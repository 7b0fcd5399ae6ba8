using Microsoft.Maui.Devices;

namespace Alnotra.PartnerApp.Services;

/// <summary>What the shell can tell about the device's own safety: root, screen lock, capture
/// and casting — as far as MAUI lets it see.</summary>
public static class PartnerSecurity
{
    /// <summary>Where an Android device that has been rooted keeps its <c>su</c>.</summary>
    private static readonly string[] SuPaths =
    [
        "/system/bin/su", "/system/xbin/su", "/sbin/su", "/su/bin/su",
        "/system/app/Superuser.apk", "/data/local/xbin/su", "/data/local/bin/su",
    ];

    /// <summary>
    /// An Android device with an <c>su</c> binary on one of the usual paths looks rooted. Windows
    /// and the other platforms have no root to look for, so they answer false.
    /// </summary>
    public static bool LooksRooted()
    {
        if (DeviceInfo.Current.Platform != DevicePlatform.Android) return false;
        try { return SuPaths.Any(File.Exists); }
        catch (Exception) { return false; }
    }

    /// <summary>
    /// A phone asks its own keyguard (Android) or whether a passcode can be asked for (iOS). A
    /// Windows or Mac desktop always opens behind the system's own sign-in. A lock that can't be
    /// seen is not vouched for, so any other platform answers false.
    /// </summary>
    public static bool HasScreenLock()
    {
#if ANDROID
        var keyguard = (Android.App.KeyguardManager?)Microsoft.Maui.ApplicationModel.Platform.AppContext.GetSystemService(Android.Content.Context.KeyguardService);
        return keyguard?.IsDeviceSecure == true;
#elif IOS
        return new LocalAuthentication.LAContext().CanEvaluatePolicy(LocalAuthentication.LAPolicy.DeviceOwnerAuthentication, out _);
#else
        return DeviceInfo.Current.Platform == DevicePlatform.WinUI
            || DeviceInfo.Current.Platform == DevicePlatform.MacCatalyst
            || DeviceInfo.Current.Platform == DevicePlatform.macOS;
#endif
    }

    /// <summary>
    /// Keeps the window out of screenshots, recordings and casts while a deck is shown: Android's
    /// secure window flag, Windows' capture exclusion. Elsewhere the platform has no such switch,
    /// so nothing changes.
    /// </summary>
    public static void SecureScreen(bool on)
    {
#if ANDROID
        var window = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity?.Window;
        if (on) window?.SetFlags(Android.Views.WindowManagerFlags.Secure, Android.Views.WindowManagerFlags.Secure);
        else window?.ClearFlags(Android.Views.WindowManagerFlags.Secure);
#elif WINDOWS
        if (Microsoft.Maui.Controls.Application.Current?.Windows.FirstOrDefault()?.Handler?.PlatformView is Microsoft.UI.Xaml.Window window)
            SetWindowDisplayAffinity(WinRT.Interop.WindowNative.GetWindowHandle(window), on ? ExcludeFromCapture : 0);
#endif
    }

#if WINDOWS
    /// <summary>WDA_EXCLUDEFROMCAPTURE: the window shows as black in any capture.</summary>
    private const uint ExcludeFromCapture = 0x11;

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern bool SetWindowDisplayAffinity(IntPtr hwnd, uint affinity);
#endif

    /// <summary>
    /// True while the screen is mirrored or cast: a presentation display is attached (Android), or
    /// the screen is being captured (iOS). A desktop's second monitor is not a cast, so elsewhere
    /// it answers false.
    /// </summary>
    public static bool IsCasting()
    {
#if ANDROID
        var displays = (Android.Hardware.Display.DisplayManager?)Microsoft.Maui.ApplicationModel.Platform.AppContext.GetSystemService(Android.Content.Context.DisplayService);
        return displays?.GetDisplays(Android.Hardware.Display.DisplayManager.DisplayCategoryPresentation)?.Length > 0;
#elif IOS
        return UIKit.UIScreen.MainScreen.Captured;
#else
        return false;
#endif
    }
}
