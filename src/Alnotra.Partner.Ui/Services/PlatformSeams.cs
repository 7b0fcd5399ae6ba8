namespace Alnotra.Partner.Ui.Services;

/// <summary>A fix the phone hands us. Market-proof is (deck, page, coordinates, time) — this
/// is the coordinates leg; it is best-effort, indoors often yields nothing, and a consultation
/// must never wait on it.</summary>
public sealed record GeoFix(decimal Latitude, decimal Longitude, int? AccuracyMetres);

/// <summary>A file the handset is holding for us to upload.</summary>
public sealed record PickedFile(string FileName, string ContentType, byte[] Bytes);

/// <summary>The seam between the app and the handset. Every phone capability lives behind
/// this interface, because the same code runs on Android and iOS and the honest behaviour on
/// a device with no sensor or no handler is identical: the capability is absent and the flow
/// that needs it says so. Nothing here throws when a capability is missing.</summary>
public interface IPartnerDevice
{
    /// <summary>
    /// Callers expect the same key on every call. The test device makes it once and keeps it.
    /// </summary>
    Task<string> DeviceKeyAsync();
    string DeviceName { get; }
    string Platform { get; }
    string AppVersion { get; }
    /// <summary>
    /// These two answers match the rooted and screenLock flags that RegisterDeviceAsync sends.
    /// </summary>
    bool LooksRooted();
    bool HasScreenLock();

    /// <summary>Flag the entry screen from capture. Presentation is paid to remote eyes, so a
    /// screenshot that defeats capture defeats the product.</summary>
    void SecureScreen(bool on);

    /// <summary>Whether the screen is mirrored to another display right now.</summary>
    bool IsCasting();

    /// <summary>Best-effort. Returns null where the handset has no sensor or the user declines.</summary>
    Task<GeoFix?> LocationAsync(TimeSpan timeout);

    Task DialAsync(string number);
    Task WhatsAppAsync(string number, string text);
    /// <summary>
    /// Null means no file was produced, whether there is no camera or handler or the user backed
    /// out.
    /// </summary>
    Task<PickedFile?> TakePhotoAsync();
    Task<PickedFile?> PickDocumentAsync();

    /// <summary>Hardware-backed where the platform offers it (Keystore / Keychain); a JWT kept
    /// where <c>adb backup</c> can read it opens the whole deck vault.</summary>
    Task SecureSetAsync(string key, string value);
    /// <summary>
    /// Null means nothing is stored under that key.
    /// </summary>
    Task<string?> SecureGetAsync(string key);

    /// <summary>
    /// FieldOutbox keeps outbox.json here. The folder need not exist yet, because the outbox
    /// creates it before writing.
    /// </summary>
    string DataFolder { get; }
}
