using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Ops;

/// <summary>
///     Summary status of the application-owned chain.
/// </summary>
/// <param name="Sealed">Rows carrying a hash head.</param>
/// <param name="Unsealed">Rows not yet sealed.</param>
/// <param name="LastRun">Most recent seal run, or <c>null</c>.</param>
/// <param name="Runs">Recent runs.</param>
public sealed record AuditChainStatus(
    long Sealed,
    long Unsealed,
    AuditChainRun? LastRun,
    IReadOnlyList<AuditChainRun> Runs)
{
    /// <summary>First sealed genesis index.</summary>
    public long GenesisSealed { get; init; }

    /// <summary>Recent checkpoints.</summary>
    public IReadOnlyList<AuditChainCheckpoint> Checkpoints { get; init; } = [];
}
