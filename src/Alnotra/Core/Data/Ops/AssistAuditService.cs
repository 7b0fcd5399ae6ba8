using Alnotra.Core.Common.Results;
using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops;

/// <summary>
/// Assist oversight: a report of the assists in a period.
/// </summary>
public sealed class AssistAuditService(IOpsGateway gw)
{
    /// <summary>Assists, from–to.</summary>
    public async Task<AssistAuditReport> ReportAsync(DateTime fromUtc, DateTime toUtc, short? productId = null,
                                                     ImpersonationMode? mode = null, int take = 1000, CancellationToken ct = default)
        => await gw.CallAsync<AssistAuditReport>(nameof(AssistAuditService)+"."+nameof(ReportAsync), false, new object?[]{ fromUtc, toUtc, productId, mode, take }, ct);
}
