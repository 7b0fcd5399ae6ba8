namespace Alnotra.Messaging.Contracts;

/// <summary>
/// One registered push device as shown on a customer's Notification-settings page.
/// The raw device token is never read back out.
/// </summary>
public class PushDeviceDto
{
    public long PushDeviceId { get; set; }
    /// <summary>
    /// Declared non-null but with no real default; the initialiser only silences the nullable
    /// warning, so whoever builds this DTO must assign it.
    /// </summary>
    public string DeviceIdentifier { get; set; } = null!;

    /// <summary>"ANDROID" or "IOS".</summary>
    public string Platform { get; set; } = string.Empty;

    /// <summary>"…abcd4f21" — the trailing eight characters, for recognising a device.</summary>
    public string TokenSuffix { get; set; } = string.Empty;

    public string? AppVersion { get; set; }
    public short? ProductId { get; set; }
    public string? FirebaseProjectId { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    public DateTime LastSeenAtUtc { get; set; }
}
