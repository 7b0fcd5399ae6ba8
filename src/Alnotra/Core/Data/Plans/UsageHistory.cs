using Alnotra.Core.Common.Enums;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Plans;

/// <summary>One day of consumption for a feature.</summary>
public sealed record UsageDay(DateOnly Day, decimal Quantity);

/// <summary>
/// One metered feature's consumption over a period: its name/unit/kind,
/// the per-day totals, and the period headline figures.
/// </summary>
public sealed record UsageSeries(
    string Feature,
    string Name,
    string Unit,
    FeatureType Type,
    IReadOnlyList<UsageDay> Days,
    decimal Total,
    decimal DailyAverage,
    UsageDay Peak)
{
    /// <summary>Whether the feature is a level feature.</summary>
    public bool IsLevel => Type is FeatureType.Level;
}

/// <summary>
/// The read side of Plans usage: the per-feature, per-day consumption series of one tenant,
/// fetched through the operations gateway.
/// </summary>
public sealed class UsageHistoryService
{
    /// <summary>Upper bound on a requested range, in days.</summary>
    public const int MaxRangeDays = 366;

    /// <summary>
    /// RangeAsync sends its arguments as a positional array in the order tenant, from, to.
    /// Reordering the method's parameters must not change the order of that array.
    /// </summary>
    private readonly IOpsGateway _gw;

    /// <summary>
    /// There is no null check here, so a null gateway shows up as a failure on the first RangeAsync
    /// call, not at construction.
    /// </summary>
    public UsageHistoryService(IOpsGateway gw) => _gw = gw;

    /// <summary>
    /// The per-feature daily series from <paramref name="from"/> to <paramref name="to"/>.
    /// </summary>
    public Task<IReadOnlyList<UsageSeries>> RangeAsync(
        Guid tenantId, DateOnly from, DateOnly to, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<UsageSeries>>(
            "UsageHistoryService.RangeAsync", false,
            args: new object[] { tenantId, from, to }, ct);
}
