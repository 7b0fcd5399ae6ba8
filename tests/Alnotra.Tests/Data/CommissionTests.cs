/*
 * Tests commission terms and tier adjustments. CommissionTerms holds a type, a first rate and
 * duration, and an optional follow-on rate and duration, from which it derives the first stage
 * length, an end date and a description. Tier rules pick a product-specific or tier-wide
 * adjustment for percent rates. Tier thresholds must all be met together.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Partners;

namespace Alnotra.Tests.Data;

public class CommissionTests
{
    private static readonly DateTime Start = new(2026, 4, 1, 0, 0, 0, DateTimeKind.Utc);

    [Fact]
    public void Terms_read_their_stages_and_end_dates()
    {
        var firstYear = new CommissionTerms(CommissionType.PercentFirstYear, 10m, 6, 5m, 6);
        // A first-year type fixes the first stage at 12 months whatever DurationMonths says.
        Assert.Equal((short?)12, firstYear.FirstMonths);
        // 12 first-year months plus 6 follow-on months put the end 18 months after the start.
        Assert.Equal(Start.AddMonths(18), firstYear.EndsAtUtc(Start));
        Assert.Equal("10 % for the first year, then 5 % for 6 months", firstYear.Describe());
        Assert.Equal("10 % for the first year, then 5 % recurring", (firstYear with { ThenDurationMonths = null }).Describe());
        // A follow-on rate with no duration runs on, so there is no end date.
        Assert.Null((firstYear with { ThenDurationMonths = null }).EndsAtUtc(Start));
        // Without a follow-on rate the plan ends with the first year.
        Assert.Equal(Start.AddMonths(12), (firstYear with { ThenRate = null }).EndsAtUtc(Start));

        var recurring = new CommissionTerms(CommissionType.PercentRecurring, 7.5m, null, 3m, 12);
        // With no DurationMonths the recurring rate never ends, so the follow-on rate and its
        // months are ignored in both the end date and the text.
        Assert.Null(recurring.FirstMonths);
        Assert.Null(recurring.EndsAtUtc(Start));
        Assert.Equal("7.5 % recurring", recurring.Describe());
        // With a duration and no follow-on, the text names the months instead of saying recurring.
        Assert.Equal("7.5 % for 24 months", (recurring with { DurationMonths = 24, ThenRate = null }).Describe());

        // A flat amount is paid once. Durations and follow-on are ignored, and the amount prints
        // in rupees with Indian digit grouping.
        var upfront = new CommissionTerms(CommissionType.FlatPerActivation, 150000m, 12, 5m, 6);
        Assert.Null(upfront.FirstMonths);
        Assert.Null(upfront.EndsAtUtc(Start));
        Assert.Equal("₹1,50,000 once", upfront.Describe());

        var plan = new CommissionPlan { CommissionType = CommissionType.PercentRecurring, Rate = 4m, DurationMonths = 36, ThenRate = 2m, ThenDurationMonths = null };
        // Of copies the plan's five commission fields in record order, so the two records compare
        // equal.
        Assert.Equal(new CommissionTerms(CommissionType.PercentRecurring, 4m, 36, 2m, null), CommissionTerms.Of(plan));
    }

    [Fact]
    public void Tier_rules_adjust_percent_rates_and_thresholds_all_hold()
    {
        TierCommissionRule R(PartnerTier tier, short? product, TierCommissionMode mode, decimal rate, bool active = true)
            => new() { Tier = tier, ProductId = product, Mode = mode, Rate = rate, IsActive = active };
        var rules = new[]
        {
            R(PartnerTier.Gold, null, TierCommissionMode.AddPoints, 0.5m),
            R(PartnerTier.Gold, 3, TierCommissionMode.Replace, 12m),
            R(PartnerTier.Gold, 4, TierCommissionMode.Replace, 20m, active: false),
        };
        // A product-specific rule wins over the tier-wide one.
        Assert.Equal(12m, PartnerTierService.RuleFor(rules, PartnerTier.Gold, 3)!.Rate);
        // The inactive product rule is skipped, falling back to the tier-wide rule whose product
        // is null.
        Assert.Equal(0.5m, PartnerTierService.RuleFor(rules, PartnerTier.Gold, 4)!.Rate);
        // A tier with no rules gives null.
        Assert.Null(PartnerTierService.RuleFor(rules, PartnerTier.Silver, 3));

        // AddPoints adds the rule rate to a percent rate: 2.5 + 0.5 = 3.0.
        Assert.Equal(3.0m, PartnerTierService.Apply(2.5m, CommissionType.PercentRecurring, rules[0]));
        // Replace swaps in the rule rate of 12.
        Assert.Equal(12m, PartnerTierService.Apply(2.5m, CommissionType.PercentFirstYear, rules[1]));
        // A flat amount is never adjusted, even by a Replace rule.
        Assert.Equal(5000m, PartnerTierService.Apply(5000m, CommissionType.FlatPerActivation, rules[1]));
        Assert.Equal(2.5m, PartnerTierService.Apply(2.5m, CommissionType.PercentRecurring, null));
        // Adjusted rates are held between 0 and 100: 99 + 5 caps at 100, and 1 − 5 floors at 0.
        Assert.Equal(100m, PartnerTierService.Apply(99m, CommissionType.PercentRecurring, R(PartnerTier.Gold, null, TierCommissionMode.AddPoints, 5m)));
        Assert.Equal(0m, PartnerTierService.Apply(1m, CommissionType.PercentRecurring, R(PartnerTier.Gold, null, TierCommissionMode.AddPoints, -5m)));

        var rule = new TierRule { MinActiveCustomers = 10, MinNewCustomers = 2, MinPaidRevenue = 50_000m };
        // Each minimum is inclusive, and a single shortfall fails the tier however far the other
        // figures exceed theirs.
        Assert.True(PartnerTierService.Meets(rule, new TierMetrics(10, 2, 50_000m)));
        Assert.False(PartnerTierService.Meets(rule, new TierMetrics(10, 2, 49_999.99m)));
        Assert.False(PartnerTierService.Meets(rule, new TierMetrics(50, 1, 1_000_000m)));
    }
}
