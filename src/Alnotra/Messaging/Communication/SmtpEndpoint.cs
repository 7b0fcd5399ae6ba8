namespace Alnotra.Messaging.Communication;

/// <summary>
/// Resolved SMTP connection details for sending one email: transport
/// endpoint, optional authentication, and the From / Reply-To identities.
/// </summary>
public sealed record SmtpEndpoint(
    string Host,
    int Port,
    bool UseTls,
    string? Username,
    string? Password,
    string FromAddress,
    string FromDisplayName,
    string? ReplyToAddress = null);
