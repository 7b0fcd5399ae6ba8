namespace Alnotra.Core.Data.Plans;

/// <summary>
/// What the migration offer shows before moving tenants: the tenants sitting on superseded
/// versions of a product that has a newer one.
/// <see cref="LatestPlanId"/> is the target - the newest version of the anchor's lineage.
/// </summary>
public sealed record VersionMigrationPreview(
    int LatestPlanId,
    string PlanCode,
    string PlanName,
    int LatestVersion,
    IReadOnlyList<VersionMigrationRow> Rows);
