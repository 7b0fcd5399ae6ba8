using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops;

/// <summary>
///     Application-owned append-only audit hash chain. Server-only (resolved via <c>IOpsGateway</c>).
/// </summary>
public sealed class AuditChainService(IOpsGateway gw)
{
    /// <summary>One checkpoint anchor per <c>Batch</c> sealed events.</summary>
    public const int Batch = 2000;

    /// <summary>Summary status of the application-owned chain.</summary>
    public Task<AuditChainStatus> StatusAsync(CancellationToken ct = default) =>
        gw.CallAsync<AuditChainStatus>("AuditChainService.StatusAsync", false, [], ct);
}
