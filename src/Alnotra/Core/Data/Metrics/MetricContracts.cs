using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Metrics;

/// <summary>
/// One product metric definition as it crosses the Contracts layer.
/// <para>
/// <paramref name="Activity"/>: marks the metric as one that counts towards activity thresholds.
/// </para>
/// </summary>
public sealed record MetricDefinition(
    string Code,
    string Name,
    string? Kind = null,
    string? Unit = null,
    bool Activity = false,
    string? Description = null,
    short? SortOrder = null);

/// <summary>
/// One product metric change as it crosses the Contracts layer. <paramref name="TenantId"/> rides in the body.
/// </summary>
public sealed record MetricInput(
    Guid TenantId,
    string Metric,
    decimal Value,
    string Key,
    DateOnly? Date = null,
    DateTime? WindowStartUtc = null,
    string? Kind = null);

/// <summary>
/// One rejected entry of a metrics batch — position + reason.
/// </summary>
public sealed record MetricRejected(int Index, string Reason);

/// <summary>
/// Metrics batch reply: <paramref name="Accepted"/> = rows written, <paramref name="Duplicates"/> = entries dropped as
/// duplicates, <paramref name="Rejected"/> = malformed or unknown entries.
/// </summary>
public sealed record MetricResponse(
    int Accepted,
    int Duplicates,
    IReadOnlyList<MetricRejected> Rejected);

/// <summary>
/// Kind here is the parsed storage enum, not the wire word; MetricKinds.Name turns it back into
/// "count" or "level" for replies.
/// </summary>
public sealed record MetricInfo(
    short? ProductId,
    string Code,
    string Name,
    string? Unit,
    ProductMetricKind Kind,
    bool IsActivity,
    bool BuiltIn);

public sealed record MetricRollupResult(int DailyRows, int Workspaces, int Pruned);

/// Wire + API vocabulary for the metrics kind ("count" | "level") — the one place the words live; storage is the byte.
public static class MetricKinds
{
    /// <summary>
    /// Both words must stay lowercase constants. Parse trims and lowercases its input before
    /// matching, and the switch uses them as constant patterns. A null or blank word also parses as
    /// Count, so Count is the default kind.
    /// </summary>
    public const string Count = "count";
    public const string Level = "level";

    /// API word → storage byte; unknown words are not found.
    public static ProductMetricKind? Parse(string? s) => (s ?? "").Trim().ToLowerInvariant() switch
    {
        "" or Count => ProductMetricKind.Count,
        Level => ProductMetricKind.Level,
        _ => null,
    };

    /// Storage byte → API word.
    public static string Name(ProductMetricKind k) => k == ProductMetricKind.Level ? Level : Count;
}
