/*
 * Publishes the API error-rate metric names and their definitions, forwards evaluation and
 * threshold lookups to OpsGateway.Current by operation name, and aligns timestamps to 5-minute
 * windows. Only nowUtc is forwarded to the evaluation call; db and log are not sent.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops;

public static class ApiErrorRates
{
    /// <summary>
    /// The list can reference the constants declared below it because const fields are compile-time
    /// values, so their declaration order does not matter.
    /// </summary>
    public static readonly IReadOnlyList<MetricDefinition> Definitions =
    [
        new MetricDefinition(WarningWorkspaces, "Workspaces whose product API errors reached the warning rate", "workspaces"),
        new MetricDefinition(CriticalWorkspaces, "Workspaces whose product API errors reached the critical rate", "workspaces"),
        new MetricDefinition(HighestRate, "Highest product API error rate of a workspace", "%"),
    ];

    public const string WarningWorkspaces = "api.error_rate_warning_workspaces";
    public const string CriticalWorkspaces = "api.error_rate_critical_workspaces";
    public const string HighestRate = "api.error_rate_highest";

    /// <summary>Evaluation window in minutes.</summary>
    public const int WindowSizeMinutes = 5;

    /// <summary>
    /// Evaluates per-workspace API traffic error rates for the newest 5-minute
    /// bucket.
    /// </summary>
    public static Task<IReadOnlyList<WorkspaceErrorRate>> EvaluateAsync(object? db, object? log, DateTime nowUtc, CancellationToken ct = default)
        => OpsGateway.Current.CallAsync<IReadOnlyList<WorkspaceErrorRate>>("ApiErrorRates.EvaluateAsync", false, new object?[] { nowUtc }, ct);

    /// <summary>API error-rate thresholds.</summary>
    public static Task<ApiErrorThresholds> ThresholdsAsync(object? db, CancellationToken ct = default)
        => OpsGateway.Current.CallAsync<ApiErrorThresholds>("ApiErrorRates.ThresholdsAsync", false, Array.Empty<object?>(), ct);

    /// <summary>Aligns a timestamp to the start of its 5-minute UTC window.</summary>
    public static DateTime WindowFloor(DateTime utc)
    {
        // Five minutes is 3,000,000,000 ticks.
        var size = TimeSpan.FromMinutes(WindowSizeMinutes).Ticks;
        // Subtracting the remainder floors the time, so 10:07:30 becomes 10:05:00. The ticks are
        // not converted, so a non-UTC input keeps its clock value and is only relabelled as UTC.
        return new DateTime(utc.Ticks - utc.Ticks % size, DateTimeKind.Utc);
    }
}
