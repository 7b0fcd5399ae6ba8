namespace Alnotra.Messaging.Notifications;

/// <summary>
/// How <see cref="TemplateRenderer"/> escapes a substituted token value. None passes the value
/// through as written; Html encodes it for an HTML body.
/// </summary>
public enum TokenEncoding
{
    None = 0,
    Html = 1,
}
