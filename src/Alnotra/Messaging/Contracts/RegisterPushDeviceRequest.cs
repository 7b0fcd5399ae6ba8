namespace Alnotra.Messaging.Contracts;

/// <summary>
/// Request to register (or refresh) the caller's current device token for one of their
/// own devices. DeviceIdentifier identifies the caller's device; re-registering the
/// same device replaces the prior token with the new one.
/// </summary>
public class RegisterPushDeviceRequest
{
    /// <summary>
    /// The null! initialiser only quiets nullable warnings; an omitted DeviceIdentifier still
    /// arrives as null.
    /// </summary>
    public string DeviceIdentifier { get; set; } = null!;
    public string Token            { get; set; } = string.Empty;
    public string Platform         { get; set; } = string.Empty;
    public string? AppVersion      { get; set; }
    public string? FirebaseProjectId { get; set; }
    public short? ProductId         { get; set; }
}
