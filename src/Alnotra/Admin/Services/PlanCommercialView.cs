using Alnotra.Core.Data.Entities;

namespace Alnotra.Admin.Services;

/// <summary>
/// Input for one price tier. UpTo is optional, and each tier carries both a per-unit and a flat
/// amount, so it can charge either or both.
/// </summary>
public sealed record TierInput(int? UpTo, decimal UnitAmount, decimal FlatAmount);

/// <summary>
/// The whole commercial shape of a plan: scalar terms plus the pricing tiers
/// and recurring unit amounts.
/// </summary>
public sealed record PlanCommercialView(
    int PlanId,
    string Code,
    string Name,
    int Version,
    bool IsLatest,
    int? LatestPlanId,
    int LatestVersion,
    PricingModel Model,
    int? UnitFeatureId,
    string UnitLabel,
    int IncludedUnits,
    int? MinUnits,
    int? MaxUnits,
    int? ApiRateLimitPerMinute,
    bool RenewOnLatest,
    IReadOnlyList<(int Id, int Version, bool IsLatest, int Subscriptions)> Versions,
    IReadOnlyDictionary<int, IReadOnlyList<PriceTier>> Tiers,
    IReadOnlyDictionary<int, decimal?> UnitAmounts,
    IReadOnlyList<Alnotra.Core.Data.Plans.ModuleProblem> ModuleProblems);
