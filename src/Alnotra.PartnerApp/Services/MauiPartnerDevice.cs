using System.Security.Cryptography;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using Alnotra.Partner.Ui.Services;

namespace Alnotra.PartnerApp.Services;

/// <summary>The device services the partner view asks of the shell — on the MAUI host.</summary>
public sealed class MauiPartnerDevice : IPartnerDevice
{
    private const string DeviceKeyName = "partner.device.key";

    /// <summary>This staff device's own key, generated once and kept in the OS secure store.</summary>
    public async Task<string> DeviceKeyAsync()
    {
        // A read that throws also comes back null, so an unreadable store leads to a new key being
        // generated here.
        var key = await SecureGetAsync(DeviceKeyName);
        if (string.IsNullOrEmpty(key))
        {
            // 24 random bytes give 48 uppercase hex characters.
            key = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
            await SecureSetAsync(DeviceKeyName, key);
        }

        return key;
    }

    /// <summary>Manufacturer and model, so the admin can tell two devices apart.</summary>
    public string DeviceName
    {
        get
        {
            try
            {
                // A blank device name falls back to the machine name. Otherwise the name is built
                // from manufacturer and model, never from the device name itself.
                return string.IsNullOrWhiteSpace(DeviceInfo.Current.Name)
                    ? Environment.MachineName
                    : $"{DeviceInfo.Current.Manufacturer} {DeviceInfo.Current.Model}".Trim();
            }
            catch (Exception) { return Environment.MachineName; }
        }
    }

    /// <summary>Windows, Android, iOS, MacCatalyst - the way the admin names the platform.</summary>
    public string Platform => DeviceInfo.Current.Platform == DevicePlatform.WinUI
        ? "Windows" : DeviceInfo.Current.Platform.ToString();

    public string AppVersion => AppInfo.Current.VersionString;

    public bool LooksRooted() => PartnerSecurity.LooksRooted();

    public bool HasScreenLock() => PartnerSecurity.HasScreenLock();

    /// <summary>
    /// This is posted to the main thread without waiting, so it returns before the change is
    /// applied.
    /// </summary>
    public void SecureScreen(bool on) =>
        MainThread.BeginInvokeOnMainThread(() => PartnerSecurity.SecureScreen(on));

    public bool IsCasting() => PartnerSecurity.IsCasting();

    /// <summary>The device's location fix, or null if permission was refused or nothing came back.</summary>
    public async Task<GeoFix> LocationAsync(TimeSpan timeout)
    {
        try
        {
            // Permission requests are made on the main thread, because MAUI requires that.
            var permission = await MainThread.InvokeOnMainThreadAsync(() =>
                Permissions.RequestAsync<Permissions.LocationWhenInUse>());
            if (permission != PermissionStatus.Granted) return null;

            var location = await Geolocation.Default.GetLocationAsync(
                new GeolocationRequest(GeolocationAccuracy.High, timeout));
            // A mock-provider fix is a spoofing setting, not a real location.
            if (location == null || location.IsFromMockProvider) return null;
            // Six decimal places is about a tenth of a metre. Accuracy is rounded to whole metres
            // and stays null when the platform gives none.
            return new GeoFix(
                (decimal)Math.Round(location.Latitude, 6),
                (decimal)Math.Round(location.Longitude, 6),
                location.Accuracy == null ? (int?)null : (int)Math.Round(location.Accuracy.Value));
        }
        catch (Exception ex) when (ex is FeatureNotSupportedException or FeatureNotEnabledException or
            PermissionException or TaskCanceledException)
        { return null; }
    }

    public Task DialAsync(string number) => MainThread.InvokeOnMainThreadAsync(() =>
    {
        // A leading + is kept for international dialling. On a device with no dialler, nothing
        // happens.
        try { if (PhoneDialer.Default.IsSupported) PhoneDialer.Default.Open(Digits(number, keepPlus: true)); }
        catch (FeatureNotSupportedException) { }
    });

    /// <summary>Open a WhatsApp chat with the number through wa.me. Strips the + and spaces a
    /// stored number carries.</summary>
    public Task WhatsAppAsync(string number, string text)
    {
        var digits = Digits(number, keepPlus: false);
        // A 10-digit number becomes 12 digits with the 91 prefix. Numbers of any other length are
        // used as they are.
        if (digits.Length == 10) digits = "91" + digits; // a bare 10-digit India number
        var url = $"https://wa.me/{digits}" + (string.IsNullOrEmpty(text) ? "" : "?text=" + Uri.EscapeDataString(text));
        return MainThread.InvokeOnMainThreadAsync(() => Launcher.Default.OpenAsync(new Uri(url)));
    }

    /// <summary>A photo taken with the camera, as the bytes the upload wants. On a device with no
    /// camera it falls back to choosing an image.</summary>
    public async Task<PickedFile> TakePhotoAsync()
    {
        try
        {
            // Only a device without capture falls back to the picker. A refused camera permission
            // returns null, not the picker.
            if (!MediaPicker.Default.IsCaptureSupported) return await PickAsync(PickOptions.Images);
            var permission = await MainThread.InvokeOnMainThreadAsync(() => Permissions.RequestAsync<Permissions.Camera>());
            if (permission != PermissionStatus.Granted) return null;
            var photo = await MainThread.InvokeOnMainThreadAsync(() => MediaPicker.Default.CapturePhotoAsync());
            return photo == null ? null : await ReadAsync(photo);
        }
        catch (Exception ex) when (ex is FeatureNotSupportedException or PermissionException or OperationCanceledException)
        { return null; }
    }

    /// <summary>A file chosen from the picker, as the bytes the upload wants.</summary>
    public Task<PickedFile> PickDocumentAsync() => PickAsync(new PickOptions
    {
        PickerTitle = "Choose the document",
        FileTypes = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
        {
            { DevicePlatform.Android, new[] { "application/pdf", "image/jpeg", "image/png" } },
            { DevicePlatform.WinUI, new[] { ".pdf", ".jpg", ".jpeg", ".png" } },
        }),
    });

    private static async Task<PickedFile> PickAsync(PickOptions options)
    {
        try
        {
            var file = await MainThread.InvokeOnMainThreadAsync(() => FilePicker.Default.PickAsync(options));
            return file == null ? null : await ReadAsync(file);
        }
        catch (Exception ex) when (ex is FeatureNotSupportedException or PermissionException or OperationCanceledException) { return null; }
    }

    /// <summary>Reads the file; anything over eight MB is given up on.</summary>
    private static async Task<PickedFile> ReadAsync(FileResult file)
    {
        await using var s = await file.OpenReadAsync();
        using var ms = new MemoryStream();
        await s.CopyToAsync(ms);
        // The limit is 8,388,608 bytes. The whole stream is buffered before the check, and an
        // oversized file returns null, just as a cancel does.
        if (ms.Length > 8 * 1024 * 1024) return null;
        var contentType = string.IsNullOrEmpty(file.ContentType) ? "application/octet-stream" : file.ContentType;
        return new PickedFile(file.FileName, contentType, ms.ToArray());
    }

    public async Task<string> SecureGetAsync(string key)
    {
        try { return await SecureStorage.Default.GetAsync(key); }
        catch (Exception) { return null; }
    }

    public async Task SecureSetAsync(string key, string value)
    {
        try
        {
            // A null value deletes the entry rather than storing anything. Storage errors are
            // swallowed in both cases.
            if (value == null) SecureStorage.Default.Remove(key);
            else await SecureStorage.Default.SetAsync(key, value);
        }
        catch (Exception) { }
    }

    public string DataFolder => Path.Combine(FileSystem.Current.AppDataDirectory, "partner");
    /// <summary>
    /// The + survives only as the first non-space character. Everything that isn't an ASCII digit
    /// is dropped, so "+12 (345) 678" becomes "+12345678".
    /// </summary>
    private static string Digits(string s, bool keepPlus) =>
        (keepPlus && s.TrimStart().StartsWith('+') ? "+" : "") + new string(s.Where(char.IsAsciiDigit).ToArray());
}
