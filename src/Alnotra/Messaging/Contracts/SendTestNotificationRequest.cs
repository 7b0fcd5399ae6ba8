namespace Alnotra.Messaging.Contracts;

/// <summary>
/// A live test send of the template being authored — it exercises the real sending
/// path, so a bad WhatsApp template surfaces its rejection reason here instead of on a
/// customer's phone.
/// </summary>
public class SendTestNotificationRequest
{
    /// <summary>SMS, WhatsApp or Email.</summary>
    public string? Channel { get; set; }
    /// <summary>
    /// All three fields are nullable, so a body that leaves any of them out still binds.
    /// </summary>
    public string? Subject { get; set; }
    public string? BodyTemplate { get; set; }
}
