/*
 * Immutable record of SMTP host, port, SSL flag, credentials and sender address, with no nullable
 * fields.
 */
namespace Alnotra.Messaging.Contracts;

public sealed record SaveSmtpAccountRequest(
    bool IsEnabled,
    string Host,
    int Port,
    bool UseSsl,
    string Username,
    string Password,
    string FromAddress,
    string FromDisplayName);
