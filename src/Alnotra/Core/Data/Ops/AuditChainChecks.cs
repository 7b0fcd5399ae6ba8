using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops;

/// <summary>
///     Read-only helpers behind the Ops.Cli <c>audit findings</c> command. The work is done on the
///     server through <see cref="IOpsGateway" />; the CLI command only renders these rows.
/// </summary>
public sealed class AuditChainChecks(IOpsGateway gw)
{
    /// <summary>Operating mode used when no flag selects another (range scan).</summary>
    public const string ModeRange = "range";

    /// <summary>Default row cap for <c>findings</c>.</summary>
    public const int MaxFindings = 200;

    /// <summary>Default range scan cap; bounded to keep a wide window responsive.</summary>
    public const long MaxRangeRows = 500_000;

    /// <summary>Lists findings recorded by one run.</summary>
    public Task<IReadOnlyList<AuditFindingRow>> FindingsAsync(long runId, CancellationToken ct = default) =>
        gw.CallAsync<IReadOnlyList<AuditFindingRow>>("AuditChainChecks.FindingsAsync", false, [runId], ct);
}
