/*
 * Immutable record of sender addresses, an enable flag and login credentials; the reply-to address
 * may be null.
 */
namespace Alnotra.Messaging.Contracts;

public sealed record SaveSenderIdentityRequest(
    bool IsEnabled,
    string FromAddress,
    string FromDisplayName,
    string? ReplyToAddress,
    string Username,
    string Password);
