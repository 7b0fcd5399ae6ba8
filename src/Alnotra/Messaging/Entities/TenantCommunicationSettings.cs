namespace Alnotra.Messaging.Entities;

/// <summary>
/// Per-tenant switches and send rules a tenant administrator owns. One row per tenant,
/// created lazily on first save.
/// </summary>
public class TenantCommunicationSettings
{
    public int TenantCommunicationSettingsId { get; set; }
    public Guid TenantId { get; set; }

    /// <summary>Per-channel on/off. The default is to send — a tenant who has never
    /// opened this page is unchanged from before it existed.</summary>
    public bool IsEnabled { get; set; } = true;
    public bool SmsEnabled { get; set; } = true;
    public bool WhatsAppEnabled { get; set; } = true;
    public bool EmailEnabled { get; set; } = true;
    /// <summary>
    /// The only channel switch that defaults to off. A freshly created row enables SMS, WhatsApp,
    /// Email and in-app, but not push.
    /// </summary>
    public bool PushEnabled { get; set; }
    public bool InAppEnabled { get; set; } = true;

    /// <summary>JSON map of business event code to its channel bindings.</summary>
    public string? EventChannelsJson { get; set; }

    /// <summary>Quiet-hours window, evaluated in <see cref="QuietHoursTimeZoneId"/>.
    /// Null on either end disables the window.</summary>
    public TimeOnly? QuietHoursStart { get; set; }
    /// <summary>
    /// TimeOnly carries no date, so Start 22:00 with End 07:00 describes a window that crosses
    /// midnight in the configured zone.
    /// </summary>
    public TimeOnly? QuietHoursEnd { get; set; }
    public string? QuietHoursTimeZoneId { get; set; }

    /// <summary>Outbound SMS attempts allowed per tenant per rolling UTC day. 0 disables
    /// the cap.</summary>
    public int DailySmsCap { get; set; }
    /// <summary>
    /// Defaults to 0, like DailySmsCap, where 0 means no cap.
    /// </summary>
    public int DailyWhatsAppCap { get; set; }

    /// <summary>True when the tenant has supplied its own
    /// <see cref="ProviderAccount"/> credentials. It changes with the credential state,
    /// not with a toggle.</summary>
    public bool UsesOwnProviderAccount { get; set; }

    /// <summary>A general message's language — null falls back to English.</summary>
    public string? PreferredLanguageCode { get; set; }

    public DateTime CreatedAt { get; set; }
    public DateTime? UpdatedAt { get; set; }
}
