/*
 * Immutable records that carry a monitoring snapshot: counts, a per-channel status breakdown and
 * error tallies.
 */
namespace Alnotra.Admin.Services;

public sealed record StatusByChannel(string Channel, string Status, int Count);
public sealed record ErrorCount(string Error, int Count);

/// <summary>
/// OldestQueuedUtc is nullable, so readers must handle a missing timestamp.
/// </summary>
public sealed record MonitorView(
    int Last24h,
    int Failed24h,
    int Queued,
    DateTime? OldestQueuedUtc,
    IReadOnlyList<StatusByChannel> ByChannel,
    IReadOnlyList<ErrorCount> TopErrors);
