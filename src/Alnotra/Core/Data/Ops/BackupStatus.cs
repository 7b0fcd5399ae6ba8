/*
 * Records that carry backup state. Each schedule state pairs a schedule with its last run, its
 * last success, late and failed flags and hours since success; the aggregate bundles a posture
 * with those states and recent runs.
 */
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Ops;

/// <summary>One schedule's state.</summary>
public sealed record BackupScheduleState(
    BackupSchedule Schedule,
    BackupRun? LastRun,
    BackupRun? LastSuccess,
    bool Late,
    bool LastFailed,
    double? HoursSinceSuccess);

/// <summary>The aggregated posture-relevant backup state.</summary>
public sealed record BackupStatus(
    BackupPosture Posture,
    IReadOnlyList<BackupScheduleState> Schedules,
    IReadOnlyList<BackupRun> Recent)
{
    /// <summary>
    /// Set from the positional parameter; init lets a with-expression swap in a different list.
    /// </summary>
    public IReadOnlyList<BackupScheduleState> Schedules { get; init; } = Schedules;
    public IReadOnlyList<BackupRun> Recent { get; init; } = Recent;
}
