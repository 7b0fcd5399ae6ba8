using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Plans;

/// <summary>
/// A row from <c>default.limit_events</c>. Written by the modules as they run,
/// read here.
///
/// <para><c>ResolvedAtUtc</c> is how you tell whether the tenant is back under.</para>
/// </summary>
public sealed record LimitEventRow(
    long Id,
    string Feature,
    string FeatureName,
    decimal Limit,
    decimal Used,
    DateTime StartedAtUtc,
    DateTime GraceEndsAtUtc,
    DateTime? EnforcedAtUtc,
    DateTime? ResolvedAtUtc);

/// <summary>
/// Over-limit events.
/// </summary>
public sealed class LimitMonitor
{
    /// <summary>
    /// Audit actions. Stored in ops.audit, so the values are load-bearing.
    /// </summary>
    public const string ExceededEvent = "limit.exceeded";
    /// <summary>
    /// Like ExceededEvent, these strings are persisted as audit actions; renaming one leaves
    /// existing ops.audit rows under the old value, so they no longer match.
    /// </summary>
    public const string EnforcedEvent = "limit.enforced";
    public const string ResolvedEvent = "limit.resolved";

    private readonly IOpsGateway _gw;

    /// <summary>
    /// All reads go through the gateway, which gets the method name and arguments rather than
    /// running a query here.
    /// </summary>
    public LimitMonitor(IOpsGateway gw) => _gw = gw;

    /// <summary>
    /// One tenant's over-limit events.
    /// </summary>
    public Task<IReadOnlyList<LimitEventRow>> ForTenantAsync(
        Guid tenantId, int take = 50, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<LimitEventRow>>(
            "LimitMonitor.ForTenantAsync", false, [tenantId, take], ct);
}
