using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Lifecycle;

/// <summary>Shared read shapes for the lifecycle panel and the purge waves.</summary>
public static class LifecycleQueries
{
    /// <summary>
    /// Tenants whose archive date has passed and that are not already held or
    /// purged — the worklist the manual purge waves and the panel read.
    /// </summary>
    public static Task<IReadOnlyList<ArchiveDueRow>> DueForArchiveAsync(
        object db, DateTime nowUtc, CancellationToken ct = default) => OpsGateway.Current.CallAsync<IReadOnlyList<ArchiveDueRow>>("LifecycleQueries.DueForArchiveAsync", false, new object[] { nowUtc }, ct);
}
