/*
 * Two immutable data records: HeartbeatInput holds one job report, with most fields optional, and
 * ProductJobRow holds a job's recorded state per product, including a Stale flag.
 */
namespace Alnotra.Core.Data.Ops;

public sealed record HeartbeatInput(
    string JobName,
    int? IntervalSeconds,
    bool Ok,
    long? DurationMs,
    int? Items,
    string? Error,
    string? Host,
    string? Description);

public sealed record ProductJobRow(
    short ProductId,
    string Product,
    string JobName,
    string? Description,
    string Host,
    int ExpectedIntervalSeconds,
    DateTime LastBeatAtUtc,
    DateTime? LastSuccessAtUtc,
    int? LastDurationMs,
    int? LastItems,
    int ConsecutiveFailures,
    string? LastError,
    bool Stale);
