/*
 * Immutable records carry ops data between queries and views: pending-work counts, metric and
 * restore-drill rows, a health dashboard bundle, alert sink summaries and a snapshot with its
 * fired alerts.
 */
using System;
using System.Collections.Generic;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Ops;

public sealed record WorkCounts(int Approvals, int Cases, int DataRequests)
{
    /// <summary>
    /// Total is recomputed on each read, e.g. 2 approvals, 3 cases and 1 data request give 6.
    /// </summary>
    public int Total => Approvals + Cases + DataRequests;
}

public sealed record MetricDefinition(string Code, string Name, string Unit);
/// <summary>
/// MeetsRto is nullable while MeetsRpo is not, so a row may carry no RTO verdict.
/// </summary>
public sealed record DrillRow(RestoreDrill Drill, string RecordedByName, bool MeetsRpo, bool? MeetsRto);

public sealed record HealthView(
    OpsMetricSnapshot Latest,
    IReadOnlyDictionary<string, decimal> Metrics,
    IReadOnlyList<AlertRule> Rules,
    IReadOnlyList<AlertSinkView> Sinks,
    IReadOnlyList<AlertEvent> Events);

/// <summary>
/// Only a HasSecret flag is kept here, with no secret value field.
/// </summary>
public sealed record AlertSinkView(
    int Id, string Name, AlertSinkKind Kind, string Target, bool HasSecret,
    byte MinSeverity, bool IsActive, DateTime? LastSentAtUtc, string? LastError);

public sealed record SnapshotResult(OpsMetricSnapshot Snapshot, IReadOnlyList<AlertEvent> Fired);
