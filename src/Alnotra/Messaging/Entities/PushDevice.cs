namespace Alnotra.Messaging.Entities;

/// <summary>
/// One row per device a tenant user has registered for Firebase Cloud Messaging push.
/// Revoked devices keep their row with RevokedAtUtc and RevokedReason set.
/// </summary>
public class PushDevice
{
    public long PushDeviceId { get; set; }
    public Guid TenantId { get; set; }
    public Guid UserId { get; set; }
    /// <summary>
    /// New rows default to Android unless another platform is set.
    /// </summary>
    public string Platform { get; set; } = "Android";
    public string Token { get; set; } = string.Empty;
    /// <summary>
    /// The client's own stable, opaque per-install identifier as the companion app sends it.
    /// Together with TenantId and UserId it identifies the device, so a fresh login or token
    /// rotation refreshes this same row's Token/LastSeenAtUtc rather than adding a new row.
    /// </summary>
    public string DeviceIdentifier { get; set; } = string.Empty;
    public string? AppVersion { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    /// <summary>
    /// Refreshed whenever the same device registers again or rotates its token.
    /// </summary>
    public DateTime LastSeenAtUtc { get; set; }
    /// <summary>
    /// Revoked rows are kept rather than deleted, so a non-null value is what separates revoked
    /// devices from active ones.
    /// </summary>
    public DateTime? RevokedAtUtc { get; set; }
    public string? RevokedReason { get; set; }
    public short? ProductId { get; set; }
    /// <summary>
    /// The Firebase project this token belongs to, recorded at registration time. Null on rows
    /// written before this field existed.
    /// </summary>
    public string? FirebaseProjectId { get; set; }
}
