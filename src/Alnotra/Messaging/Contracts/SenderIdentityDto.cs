/*
 * Immutable sender identity record that holds a HasPassword flag instead of the password itself;
 * ProductId defaults to null when omitted.
 */
namespace Alnotra.Messaging.Contracts;

public sealed record SenderIdentityDto(
    string Category,
    bool IsEnabled,
    string FromAddress,
    string FromDisplayName,
    string ReplyToAddress,
    string Username,
    bool HasPassword,
    bool IsUsable,
    DateTime? LastVerifiedAtUtc,
    string? LastVerifyError,
    DateTime? UpdatedAtUtc,
    short? ProductId = null);
