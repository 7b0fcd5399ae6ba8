/*
 * Manages partner tiers. Rules, commission adjustments, history, metrics and tier changes go
 * through the injected gateway, while RuleFor, Apply and Meets compute locally. RuleFor's result
 * is the rule Apply takes, and Meets checks a TierRule against the TierMetrics that MetricsAsync
 * returns. RuleFor returns null when no active rule matches, and a null productId matches only
 * all-products rules.
 */
using Alnotra.Core.Common.Enums; using Alnotra.Core.Common.Results; using Alnotra.Core.Data.Entities; namespace Alnotra.Core.Data.Partners;

public sealed class PartnerTierService(Alnotra.Ops.Contracts.IOpsGateway gw)
{
    public const string LastRunKey = "partners.tiers.lastRun";
    public Task<IReadOnlyList<TierRule>> RulesAsync(CancellationToken ct = default) => gw.CallAsync<IReadOnlyList<TierRule>>("PartnerTierService.RulesAsync", false, [], ct);
    public Task<Result<TierRule>> SaveRuleAsync(PartnerTier tier, short? productId,
        short windowMonths, int minActive, int minNew, decimal minRevenue, bool active,
        Guid by, CancellationToken ct = default) => gw.CallAsync<Result<TierRule>>("PartnerTierService.SaveRuleAsync", true, [tier, productId, windowMonths, minActive, minNew, minRevenue, active], ct);
    public Task<IReadOnlyList<TierCommissionRule>> CommissionRulesAsync(CancellationToken ct = default) => gw.CallAsync<IReadOnlyList<TierCommissionRule>>("PartnerTierService.CommissionRulesAsync", false, [], ct);
    public Task<Result<TierCommissionRule>> SaveCommissionRuleAsync(PartnerTier tier, short? productId,
        TierCommissionMode mode, decimal rate, bool active, Guid by, CancellationToken ct = default) => gw.CallAsync<Result<TierCommissionRule>>("PartnerTierService.SaveCommissionRuleAsync", true, [tier, productId, mode, rate, active], ct);

    /// <summary>Most specific applicable rule: product-specific wins over the all-products one.</summary>
    public static TierCommissionRule? RuleFor(IEnumerable<TierCommissionRule> rules, PartnerTier tier, short? productId)
        => rules.Where(r => r.IsActive && r.Tier == tier && (!r.ProductId.HasValue || r.ProductId == productId))
            .OrderByDescending(r => r.ProductId.HasValue).FirstOrDefault();

    /// <summary>The commission rate a partner earns, after their tier's adjustment.</summary>
    public static decimal Apply(decimal rate, CommissionType type, TierCommissionRule? rule)
    {
        if (rule is null || type == CommissionType.FlatPerActivation) return rate;   // flat fees stay flat
        // Replace uses the rule's rate as is, and any other mode adds it. For example, 2.5 with an
        // added 1.0 gives 3.5.
        var adjusted = rule.Mode == TierCommissionMode.Replace ? rule.Rate : rate + rule.Rate;
        // Only adjusted rates are clamped: 99 plus 3 gives 100 and 2 plus -5 gives 0, while an
        // unadjusted rate is returned as given.
        return Math.Clamp(adjusted, 0m, 100m);
    }

    public Task<IReadOnlyList<TierChangeRow>> HistoryAsync(Guid partnerId, CancellationToken ct = default) => gw.CallAsync<IReadOnlyList<TierChangeRow>>("PartnerTierService.HistoryAsync", false, [partnerId], ct);
    public Task<TierMetrics> MetricsAsync(Guid partnerId, short windowMonths, short? productId,
        CancellationToken ct = default) => gw.CallAsync<TierMetrics>("PartnerTierService.MetricsAsync", false, [partnerId, windowMonths, productId], ct);
    /// <summary>
    /// All three thresholds are inclusive and must each hold: 10 active, 2 new and 5000 revenue
    /// meets minimums of 10, 2 and 5000.
    /// </summary>
    public static bool Meets(TierRule r, TierMetrics m)
        => m.ActiveCustomers >= r.MinActiveCustomers && m.NewCustomers >= r.MinNewCustomers && m.PaidRevenue >= r.MinPaidRevenue;
    public Task<Result> SetTierAsync(Guid partnerId, PartnerTier tier, bool pinned, string? reason,
        Guid staffUserId, CancellationToken ct = default) => gw.CallAsync<Result>("PartnerTierService.SetTierAsync", true, [partnerId, tier, pinned, reason], ct);

    /// <summary>
    /// The by parameter is not sent; the gateway gets an empty argument array and returns the int.
    /// </summary>
    public Task<int> RecalculateAsync(Guid? by, CancellationToken ct = default) => gw.CallAsync<int>("PartnerTierService.RecalculateAsync", true, [], ct);
}

/// <summary>
/// One tier change: the from and to tiers, whether it was manual, an optional reason, metrics as
/// JSON text, the UTC time and an optional ChangedBy id.
/// </summary>
public sealed record TierChangeRow(long Id, PartnerTier From, PartnerTier To, bool IsManual, string? Reason, string MetricsJson, DateTime ChangedAtUtc, Guid? ChangedBy);
