namespace Alnotra.Messaging.Entities;

/// <summary>
/// Subject/body templates in {{Token}} format, mapped to an event + channel.
/// One row per channel/language.
/// </summary>
public class NotificationTemplate
{
    public int TemplateId { get; set; }
    public Guid? TenantId { get; set; }
    public short? ProductId { get; set; }
    /// <summary>
    /// Code, Channel and LanguageCode together select one template; each extra language is another
    /// row.
    /// </summary>
    public string Code { get; set; } = null!;
    public string Channel { get; set; } = null!;
    public string LanguageCode { get; set; } = null!;

    /// <summary><c>Transactional</c> · <c>Utility</c> · <c>Operational</c> · <c>Marketing</c> ·
    /// <c>Custom</c>; validated at every write site.</summary>
    public string Category { get; set; } = "Transactional";
    /// <summary>
    /// Nullable, since channels without a subject leave it empty; BodyTemplate is required on every
    /// row.
    /// </summary>
    public string? Subject { get; set; }
    public string BodyTemplate { get; set; } = null!;
    public bool IsActive { get; set; } = true;
}
