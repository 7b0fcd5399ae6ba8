/*
 * Immutable record summarising a test message's log entry, status, masked recipient and its
 * attempts.
 */
namespace Alnotra.Messaging.Contracts;

/// <summary>
/// Attempts and Verdict are nullable, so a result may carry neither.
/// </summary>
public sealed record TestMessageResultDto(
    long NotificationLogId,
    string Status,
    string Channel,
    string RecipientMasked,
    string? ErrorDetail,
    DateTime QueuedAtUtc,
    DateTime? SentAtUtc,
    IReadOnlyList<TestAttemptDto>? Attempts,
    string? Verdict);
