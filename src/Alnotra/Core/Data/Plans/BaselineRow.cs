namespace Alnotra.Core.Data.Plans;

/// <summary>One feature's accounting baseline: <c>used</c> counts rows with
/// <c>WorkspaceId &gt;= baseline</c>. <see cref="Unit"/> is the available-units denominator
/// (<c>_UNIT</c> value); null = unbounded.</summary>
public sealed record BaselineRow(
    int FeatureId, string Feature, string FeatureName, string? Unit,
    int Baseline, string Reason, System.DateTime SetAtUtc, Guid? SetBy);
