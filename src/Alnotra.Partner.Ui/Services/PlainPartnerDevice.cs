/*
 * A stand-alone IPartnerDevice that keeps its key store in memory and answers every capability
 * with a fixed value: no location, photo or document, no root, a screen lock present, and no-op
 * dialing and sharing.
 */
namespace Alnotra.Partner.Ui.Services;

/// <summary>A test-only device — no sensor, no camera, no handler. Every absent capability
/// returns the honest answer and the flow that needs it says so.</summary>
public sealed class PlainPartnerDevice : IPartnerDevice
{
    /// <summary>
    /// Held only in memory, so the device key and every secure value are lost when the instance
    /// goes.
    /// </summary>
    readonly Dictionary<string, string> store = new();
    /// <summary>
    /// The data folder sits under the system temp path, so FieldOutbox's queue file lands there.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "alnotra-partner");

    public Task<string> DeviceKeyAsync()
    {
        // A key is generated only on the first call; later calls return the same 32-hex-digit
        // string, since the "N" format drops the hyphens.
        if (!store.TryGetValue("device.key", out var key) || key is null)
            store["device.key"] = key = Guid.NewGuid().ToString("N");
        return Task.FromResult(key);
    }

    public string DeviceName => Environment.MachineName;
    public string Platform => "Test";
    public string AppVersion => "0";
    public bool LooksRooted() => false;
    public bool HasScreenLock() => true;
    public void SecureScreen(bool on) { }
    public bool IsCasting() => false;
    /// <summary>
    /// It returns null at once and ignores the timeout.
    /// </summary>
    public Task<GeoFix?> LocationAsync(TimeSpan timeout) => Task.FromResult<GeoFix?>(null);
    public Task DialAsync(string number) => Task.CompletedTask;
    public Task WhatsAppAsync(string number, string text) => Task.CompletedTask;
    public Task<PickedFile?> TakePhotoAsync() => Task.FromResult<PickedFile?>(null);
    public Task<PickedFile?> PickDocumentAsync() => Task.FromResult<PickedFile?>(null);
    /// <summary>
    /// A missing key yields null rather than throwing.
    /// </summary>
    public Task<string?> SecureGetAsync(string key) => Task.FromResult(store.GetValueOrDefault(key));
    public Task SecureSetAsync(string key, string value) { store[key] = value; return Task.CompletedTask; }
    public string DataFolder => folder;
}
