namespace Alnotra.Messaging.Entities;

/// <summary>
/// A soft-block on sending one event over one channel for a tenant.
/// </summary>
public class TenantEventChannelPreference
{
    /// <summary>
    /// There is no on/off flag; the row's existence is the block.
    /// </summary>
    public int TenantEventChannelPreferenceId { get; set; }
    public Guid TenantId { get; set; }

    /// <summary>A free string matching the notification catalogue's event codes.</summary>
    public string EventCode { get; set; } = null!;

    /// <summary><c>SMS</c>, <c>WhatsApp</c> or <c>Email</c>.</summary>
    public string Channel { get; set; } = null!;
    public Guid? DisabledByUserId { get; set; }
    public DateTime DisabledAt { get; set; }
}
