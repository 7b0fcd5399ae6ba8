/*
 * Immutable record pairing a success flag and message text with a timestamp.
 */
namespace Alnotra.Messaging.Contracts;

public sealed record SmtpTestResultDto(
    bool Succeeded,
    string Message,
    DateTime AtUtc);
