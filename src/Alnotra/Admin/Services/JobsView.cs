namespace Alnotra.Admin.Services;

/// <summary>One background job's heartbeat row.</summary>
public sealed record JobRow(
    string Name,
    DateTime LastBeatUtc,
    DateTime? LastSuccessUtc,
    int? LastDurationMs,
    int? LastItems,
    int ConsecutiveFailures,
    string? LastError,
    int ExpectedIntervalSeconds,
    bool Stale);

/// <summary>System → Jobs &amp; queues pane data: background-job heartbeats plus the
/// outbox, delivery and idempotency counts.</summary>
public sealed record JobsView(
    IReadOnlyList<JobRow> Jobs,
    int OutboxPending,
    DateTime? OldestPendingUtc,
    int OutboxRetrying,
    int Deliveries24h,
    int DeliveryFailures24h,
    int IdempotencyRecords);
