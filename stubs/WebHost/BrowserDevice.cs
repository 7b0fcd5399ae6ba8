// A stand-in for the handset's IPartnerDevice (MauiPartnerDevice on a device), in the web host
// only. What a phone's sensors and pickers give comes from the host's settings (the Device
// section of appsettings.json): a "picked" file or photo is the newest matching file in the folder
// Device:Files names, and the location is the fix Device:Latitude/Longitude/AccuracyMetres give
// (none when they are left out). The device key and secure values are kept in memory; calls and
// chats open as links in the browser.
using System.Globalization;
using System.Security.Cryptography;
using Alnotra.Partner.Ui.Services;

namespace Alnotra.Stubs.WebHost;

public sealed class BrowserDevice(IConfiguration config, IHostEnvironment environment, BrowserPlatform platform) : IPartnerDevice
{
    private const string DeviceKeyName = "partner.device.key";
    private readonly Dictionary<string, string> _secure = [];

    public async Task<string> DeviceKeyAsync()
    {
        var key = await SecureGetAsync(DeviceKeyName);
        if (string.IsNullOrEmpty(key))
        {
            key = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
            await SecureSetAsync(DeviceKeyName, key);
        }
        return key;
    }

    public string DeviceName => "Browser on " + Environment.MachineName;

    public string Platform => "Browser";

    public string AppVersion => typeof(BrowserDevice).Assembly.GetName().Version?.ToString(2) ?? "1.0";

    public bool LooksRooted() => false;

    /// <summary>The app's own lock stands in for the handset's.</summary>
    public bool HasScreenLock() => true;

    /// <summary>A browser page cannot keep itself out of screenshots.</summary>
    public void SecureScreen(bool on) { }

    public bool IsCasting() => false;

    public Task<GeoFix?> LocationAsync(TimeSpan timeout)
    {
        var section = config.GetSection("Device");
        if (!decimal.TryParse(section["Latitude"], NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
            || !decimal.TryParse(section["Longitude"], NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude))
            return Task.FromResult<GeoFix?>(null);
        int? accuracy = int.TryParse(section["AccuracyMetres"], CultureInfo.InvariantCulture, out var metres) ? metres : null;
        return Task.FromResult<GeoFix?>(new GeoFix(Math.Round(latitude, 6), Math.Round(longitude, 6), accuracy));
    }

    public Task DialAsync(string number)
        => platform.OpenExternalAsync("tel:" + Digits(number, keepPlus: true));

    public Task WhatsAppAsync(string number, string text)
    {
        var digits = Digits(number, keepPlus: false);
        if (digits.Length == 10) digits = "91" + digits;
        return platform.OpenExternalAsync($"https://wa.me/{digits}" + (string.IsNullOrEmpty(text) ? "" : "?text=" + Uri.EscapeDataString(text)));
    }

    public Task<PickedFile?> TakePhotoAsync() => PickAsync(".jpg", ".jpeg", ".png");

    public Task<PickedFile?> PickDocumentAsync() => PickAsync(".pdf", ".jpg", ".jpeg", ".png");

    /// <summary>The newest file of the given kinds in the picking folder; none when it holds none,
    /// or when the file is over eight MB, as on a device.</summary>
    private async Task<PickedFile?> PickAsync(params string[] extensions)
    {
        var folder = Path.Combine(environment.ContentRootPath, config["Device:Files"] ?? "device");
        if (!Directory.Exists(folder)) return null;
        var file = new DirectoryInfo(folder).EnumerateFiles()
            .Where(f => extensions.Contains(f.Extension.ToLowerInvariant()))
            .OrderByDescending(f => f.LastWriteTimeUtc).ThenBy(f => f.Name)
            .FirstOrDefault();
        if (file is null || file.Length > 8 * 1024 * 1024) return null;
        var contentType = file.Extension.ToLowerInvariant() switch
        {
            ".pdf" => "application/pdf",
            ".png" => "image/png",
            _ => "image/jpeg",
        };
        return new PickedFile(file.Name, contentType, await File.ReadAllBytesAsync(file.FullName));
    }

    public Task<string?> SecureGetAsync(string key)
        => Task.FromResult(_secure.TryGetValue(key, out var value) ? value : null);

    public Task SecureSetAsync(string key, string value)
    {
        if (value is null) _secure.Remove(key);
        else _secure[key] = value;
        return Task.CompletedTask;
    }

    /// <summary>Kept for this process only; the host removes it when it stops.</summary>
    public string DataFolder { get; } = Path.Combine(Path.GetTempPath(), $"alnotra-webhost-{Environment.ProcessId}", "partner");

    private static string Digits(string s, bool keepPlus) =>
        (keepPlus && s.TrimStart().StartsWith('+') ? "+" : "") + new string(s.Where(char.IsAsciiDigit).ToArray());
}
