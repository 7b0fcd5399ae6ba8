using Alnotra.Ops.Client;

namespace Alnotra.Ops.Ui.Services;

/// <summary>What the device does for the screens: opening pages and files, the clipboard and the
/// device's own lock.</summary>
///
/// <remarks>
/// <para>The host registers it; <see cref="UiServiceCollectionExtensions.AddOpsUi"/> does not.</para>
/// </remarks>
public interface IAppPlatform
{
    /// <summary>The device's platform name — "Windows", "Android", …</summary>
    string Platform { get; }

    /// <summary>The app's version as the about box shows it.</summary>
    string Version { get; }

    /// <summary>Opens an address outside the app: the browser, a payment page, or the handler
    /// the platform has for its scheme.</summary>
    Task OpenExternalAsync(string url);

    /// <summary>Shows a payment page in the app's own checkout view — by address, or as a page of
    /// its own that posts itself (<paramref name="postHtml"/>).</summary>
    Task OpenCheckoutAsync(string? url, string? postHtml = null);

    /// <summary>Saves a file and offers it to open or share; returns where it was saved, or null.</summary>
    Task<string?> SaveFileAsync(OpsFile file);

    /// <summary>Puts text on the clipboard.</summary>
    Task CopyAsync(string text);

    /// <summary>Asks for the device's fingerprint, face, PIN or Windows Hello; true once passed.</summary>
    Task<bool> UnlockAsync(string reason);

    /// <summary>Whether the device has a lock <see cref="UnlockAsync"/> can ask for.</summary>
    Task<bool> CanLockAsync();
}
