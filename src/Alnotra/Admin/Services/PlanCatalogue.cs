using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Admin.Services;

/// <summary>One price line.</summary>
public sealed record PriceRow(
    int Id, BillingCycle Cycle, decimal Amount, decimal SetupFee,
    DateOnly EffectiveFrom, DateOnly? EffectiveTo, bool Current);

/// <summary>One plan and its commercial shape.</summary>
public sealed record PlanRow(
    int Id, string Code, string Name, string Tagline,
    byte Tier, short TrialDays, bool IsPublic, bool IsActive,
    int Subscriptions, IReadOnlyList<PriceRow> CurrentPrices);

/// <summary>
/// One product's features and plans, in a single round-trip.
/// </summary>
public sealed record PlanCatalogue(
    short ProductId, string ProductCode, string ProductName,
    IReadOnlyList<FeatureRow> Features, IReadOnlyList<PlanRow> Plans);

/// <summary>
/// The plan-edit screen's whole world: one plan, its bands, and every feature's tick-state
/// for it.
/// </summary>
public sealed record PlanDetail(
    PlanRow Plan, short ProductId, string ProductCode, string ProductName,
    IReadOnlyList<PriceRow> Prices, IReadOnlyList<FeatureRow> Features,
    IReadOnlyDictionary<int, PlanFeature> Matrix, string SacCode);
