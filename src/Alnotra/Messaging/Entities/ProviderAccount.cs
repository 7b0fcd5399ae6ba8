namespace Alnotra.Messaging.Entities;

/// <summary>
/// One set of WABA / AiSensy / Meta credentials (Tier 1 for the root tenant; Tier 2 for
/// its regional sub-tenants).
/// </summary>
public class ProviderAccount
{
    /// <summary>
    /// Both conditions must hold. An active account that still has SuspendedAt set is unusable, so
    /// lifting a suspension means clearing SuspendedAt, not only setting IsActive.
    /// </summary>
    public bool IsUsable =>
        IsActive && SuspendedAt == null;
    public int ProviderAccountId { get; set; }
    public Guid? TenantId { get; set; }
    public short? ProductId { get; set; }
    public string? ProviderCode { get; set; }
    public string? DisplayName { get; set; }
    public string? BaseUrl { get; set; }
    public string? ApiKeyEncrypted { get; set; }

    /// <summary>One WABA number per tenant.</summary>
    public string? WabaNumber { get; set; }

    public string? SmsSenderId { get; set; }
    public string? SmsEntityId { get; set; }

    public int TimeoutSeconds { get; set; } = 60;
    public bool IsActive { get; set; } = true;

    public DateTime? LastVerifiedAt { get; set; }
    public DateTime? SuspendedAt { get; set; }
    public string? SuspendedReason { get; set; }

    public DateTime CreatedAt { get; set; }
    public DateTime? UpdatedAt { get; set; }
}
