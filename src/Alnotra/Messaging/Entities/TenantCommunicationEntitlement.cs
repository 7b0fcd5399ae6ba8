namespace Alnotra.Messaging.Entities;

/// <summary>
/// Platform-staff control over what a tenant may do
/// at all, distinct from the tenant's own <see cref="TenantCommunicationSettings"/>. A tenant
/// switching a channel off themselves and platform staff stopping it are different decisions
/// with different recorders — keeping them in different tables avoids one clobbering the other.
/// </summary>
public class TenantCommunicationEntitlement
{
    /// <summary>Whether the given channel is allowed; an unknown channel is allowed.</summary>
    public bool Allows(string channel)
    {
        // Comparisons ignore case, so "sms" and "SMS" both read SmsAllowed. A null channel matches
        // none of the branches and is allowed.
        if (string.Equals(channel, "SMS", StringComparison.OrdinalIgnoreCase))
            return SmsAllowed;
        if (string.Equals(channel, "WhatsApp", StringComparison.OrdinalIgnoreCase))
            return WhatsAppAllowed;
        if (string.Equals(channel, "Email", StringComparison.OrdinalIgnoreCase))
            return EmailAllowed;
        if (string.Equals(channel, "Push", StringComparison.OrdinalIgnoreCase))
            return PushAllowed;
        if (string.Equals(channel, "InApp", StringComparison.OrdinalIgnoreCase))
            return InAppAllowed;
        // Any channel outside these five, such as RCS, is allowed. A new channel needs its own
        // flag and branch here before it can be restricted.
        return true;
    }

    public int TenantCommunicationEntitlementId { get; set; }
    public Guid TenantId { get; set; }
    /// <summary>
    /// Allows never reads IsEnabled, so a caller that needs both must check this flag separately.
    /// </summary>
    public bool IsEnabled { get; set; } = true;
    /// <summary>
    /// Every switch starts true, so a new row restricts nothing until staff turn one off.
    /// </summary>
    public bool SmsAllowed { get; set; } = true;
    public bool WhatsAppAllowed { get; set; } = true;
    public bool EmailAllowed { get; set; } = true;
    public bool PushAllowed { get; set; } = true;

    /// <summary>In-app notifications. Deliberately independent of
    /// <see cref="PushAllowed"/> — turning Push off must not silence in-app.</summary>
    public bool InAppAllowed { get; set; } = true;

    /// <summary>
    /// Why the tenant cannot send, in the platform's own words.
    /// </summary>
    public string? RestrictionReason { get; set; }

    public Guid? UpdatedByPlatformStaffId { get; set; }
    public DateTime CreatedAt { get; set; }
    public DateTime? UpdatedAt { get; set; }
}
