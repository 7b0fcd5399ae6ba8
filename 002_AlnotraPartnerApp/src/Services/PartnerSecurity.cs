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
    /// A Windows or Mac desktop always opens behind the system's own sign-in. MAUI gives no way to
    /// read a phone's keyguard, and a lock that can't be seen is not vouched for, so any other
    /// platform answers false.
    /// </summary>
    public static bool HasScreenLock() =>
        DeviceInfo.Current.Platform == DevicePlatform.WinUI
        || DeviceInfo.Current.Platform == DevicePlatform.MacCatalyst
        || DeviceInfo.Current.Platform == DevicePlatform.macOS;

    /// <summary>
    /// MAUI has no switch that keeps a window out of screenshots and recordings; that is the
    /// platform's own window flag, which this shell does not reach, so nothing changes here.
    /// </summary>
    public static void SecureScreen(bool on)
    {
    }

    /// <summary>
    /// MAUI shows the shell only its main display, so a mirrored or cast screen can't be seen from
    /// here; it answers false.
    /// </summary>
    public static bool IsCasting() => false;
}
