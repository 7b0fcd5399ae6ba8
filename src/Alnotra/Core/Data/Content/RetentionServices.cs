/*
 * Retention data is read through the ops gateway. RetentionPolicyService lists the stored policies
 * and also holds a static table of minimum keep periods for each record kind, keyed
 * case-insensitively. RetentionRunLog lists past retention runs, optionally for one tenant and
 * capped at a row count.
 */
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Content;

public sealed class RetentionPolicyService
{
    private readonly IOpsGateway _gw;

    public RetentionPolicyService(IOpsGateway gw)
    {
        _gw = gw;
    }

    /// <summary>
    /// Sends an empty argument array under the operation name "RetentionPolicyService.ListAsync",
    /// so the gateway alone decides which policies come back.
    /// </summary>
    public Task<IReadOnlyList<RetentionPolicy>> ListAsync(CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<RetentionPolicy>>("RetentionPolicyService.ListAsync", false, [], ct);

    /// <summary>The shortest time each kind of record must be kept, with the rule behind it.</summary>
    public static readonly IReadOnlyDictionary<string, RetentionFloor> Floors =
        new Dictionary<string, RetentionFloor>(StringComparer.OrdinalIgnoreCase)
        {
            ["billing-records"] = new RetentionFloor(2922,
                "CGST Act 2017 s.36 and Income-tax Act s.44AA: 72 months from the annual return; Alnotra keeps 8 years."),
            ["audit-events"] = new RetentionFloor(180,
                "CERT-In Directions (28 Apr 2022): ICT system logs kept 180 days."),
            ["login-attempts"] = new RetentionFloor(180,
                "CERT-In Directions (28 Apr 2022): ICT system logs kept 180 days."),
        };
}

public sealed class RetentionRunLog
{
    private readonly IOpsGateway _gw;

    public RetentionRunLog(IOpsGateway gw)
    {
        _gw = gw;
    }

    /// <summary>
    /// tenantId and take are sent positionally in that order. A null tenantId is passed through
    /// unchanged, and take defaults to 100 rows.
    /// </summary>
    public Task<IReadOnlyList<RetentionRunRow>> ListAsync(Guid? tenantId = default, int take = 100, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<RetentionRunRow>>("RetentionRunLog.ListAsync", false, [tenantId, take], ct);
}
