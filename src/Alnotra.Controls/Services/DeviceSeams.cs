namespace Alnotra.Controls.Services;

/// <summary>
/// What this device can do. A control gated on a flag is not drawn where the flag answers no;
/// <see cref="NoDeviceFeatures"/> answers no to all of them.
/// </summary>
public interface IDeviceFeatures
{
    bool CanScanBarcodes { get; }
    bool CanShareFiles { get; }
    bool CanPrintDocuments { get; }
    bool CanPrintThermal { get; }

    /// <summary>A phone or tablet: touch is the main input.</summary>
    bool IsTouchFirst { get; }
}

/// <summary>Reads one barcode with the device's camera or scanner.</summary>
public interface IBarcodeScanner
{
    /// <summary>The text read, or null when the user gave up.</summary>
    Task<string> ScanAsync(CancellationToken ct = default);
}

/// <summary>Hands a file to the platform's share sheet.</summary>
public interface IFileShare
{
    Task ShareAsync(string fileName, byte[] content, string contentType, string title = null, CancellationToken ct = default);
}

/// <summary>Unsaved form state kept under a key until it is saved for real or dropped.</summary>
public interface IDraftStore
{
    /// <summary>Keeps <paramref name="json"/> under <paramref name="key"/>, replacing what was there.</summary>
    Task SaveAsync(string key, string json, CancellationToken ct = default);

    /// <summary>The draft under <paramref name="key"/>, or null when there is none.</summary>
    Task<string> LoadAsync(string key, CancellationToken ct = default);

    Task DeleteAsync(string key, CancellationToken ct = default);
}

/// <summary>Saves a file for the user: a download in a browser, a file on a device.</summary>
public interface IFileSaver
{
    /// <summary>Where the file went, for showing the user, or null where there is no path to show.</summary>
    Task<string> SaveAsync(string fileName, string contentType, byte[] content, CancellationToken ct = default);
}

/// <summary>Where the controls run: an installed app or a browser tab, and whether it is online.</summary>
public interface IAppEnvironment
{
    bool IsApp { get; }
    string Platform { get; }
    string AppVersion { get; }
    bool IsOnline { get; }

    /// <summary>Raised when <see cref="IsOnline"/> changes.</summary>
    event Action OnlineChanged;

    /// <summary>Opens an address outside the app, in the system browser.</summary>
    Task OpenExternalAsync(string url);
}

/// <summary>Asks the device's owner to prove it is them (fingerprint, face, device PIN).</summary>
public interface IOwnerCheck
{
    /// <summary>Whether this device can check its owner at all.</summary>
    Task<bool> CanAsync();

    /// <summary>Runs the check, showing <paramref name="reason"/>; true when the owner passed it.</summary>
    Task<bool> VerifyAsync(string reason);
}
