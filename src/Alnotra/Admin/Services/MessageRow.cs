/*
 * Immutable record of one queued message: recipient, channel, template, status, times, error.
 */
namespace Alnotra.Admin.Services;

public sealed record MessageRow(
    long Id,
    DateTime QueuedAtUtc,
    string Channel,
    string To,
    string Template,
    string Status,
    DateTime? SentAtUtc,
    string? Error);
