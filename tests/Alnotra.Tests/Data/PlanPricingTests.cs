/*
 * These tests fix the PlanPricing price models (flat, per unit, tiered and volume), the bundle
 * discount, the quantity checks and defaults, and the summary wording of subscription, add-on and
 * bundle quotes.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Plans;

namespace Alnotra.Tests.Data;

public class PlanPricingTests
{
    /// <summary>
    /// The unbounded tier is listed first on purpose. The expected results show that Compute orders
    /// tiers by their upper bound and puts the open-ended tier last.
    /// </summary>
    private static readonly PriceTier[] Tiers =
    [
        new() { UpTo = null, UnitAmount = 40m },
        new() { UpTo = 10, UnitAmount = 50m, FlatAmount = 100m },
    ];

    [Fact]
    public void Models_price_the_billable_units()
    {
        // A flat plan ignores the chosen quantity: the total is the base price, there is no
        // quantity, and there are no billable units.
        var flat = PlanPricing.Compute(PricingModel.Flat, 999m, null, [], 0, 12);
        Assert.Equal((999m, (int?)null, 0), (flat.Total, flat.Quantity, flat.BillableUnits));
        Assert.Equal([new PriceLine("Plan price", 999m)], flat.Lines);

        // 12 chosen, 5 included: 7 billable at ₹30.
        var per = PlanPricing.Compute(PricingModel.PerUnit, 500m, 30m, [], 5, 12, "rooms");
        // Per unit charges only the units above those included: 12 - 5 = 7, 7 × 30 = 210, and 500
        // + 210 = 710.
        Assert.Equal((7, 210m, 710m), (per.BillableUnits, per.Units, per.Total));
        Assert.Equal(["Base price (5 rooms included)", "7 rooms × ₹30.00"], per.Lines.Select(l => l.Text));
        // A negative quantity bills no units, so with a zero base the total is zero, not a credit.
        Assert.Equal(0m, PlanPricing.Compute(PricingModel.PerUnit, 0m, 30m, [], 5, -3).Total);

        // Graduated: 10 × 50 + 100, then 5 × 40.
        var tiered = PlanPricing.Compute(PricingModel.Tiered, 0m, null, Tiers, 0, 15);
        // In graduated pricing the first tier costs 10 × 50 + 100 flat = 600, and units 11 to 15
        // cost 5 × 40 = 200.
        Assert.Equal(800m, tiered.Total);
        Assert.Equal([600m, 200m], tiered.Lines.Select(l => l.Amount));
        // The open tier's label starts one past the previous bound and ends in ∞.
        Assert.Equal("units 11–∞: 5 × ₹40.00", tiered.Lines[1].Text);
        // With zero units no tier produces a line.
        Assert.Empty(PlanPricing.Compute(PricingModel.Tiered, 0m, null, Tiers, 0, 0).Lines);

        // Volume: every unit at the slab the count lands in; past the last bound, the last slab.
        Assert.Equal(600m, PlanPricing.Compute(PricingModel.Volume, 0m, null, Tiers, 0, 15).Total);
        // At a volume of 5, all units fall in the first slab: 5 × 50 + 100 flat = 350. At 15, all
        // units go to the open slab at 40, which has no flat fee, giving 600.
        Assert.Equal(350m, PlanPricing.Compute(PricingModel.Volume, 0m, null, Tiers, 0, 5).Total);
        // Twenty units exceed the only bound of 10, yet all of them are still charged at that last
        // slab: 20 × 50.
        Assert.Equal(1000m, PlanPricing.Compute(PricingModel.Volume, 0m, null, [new() { UpTo = 10, UnitAmount = 50m }], 0, 20).Total);

        // A bundle discount comes off the subtotal, capped at 100%.
        var disc = PlanPricing.Compute(PricingModel.Flat, 1000m, null, [], 0, null, discountPercent: 12.5m);
        // 12.5% of 1000 is 125, which is added as the last line with a negative amount, leaving
        // 875.
        Assert.Equal((125m, 875m), (disc.Discount, disc.Total));
        Assert.Equal(new PriceLine("Bundle discount 12.5%", -125m), disc.Lines[^1]);
        // A discount of 150% is capped at 100%, so the total stops at zero.
        Assert.Equal(0m, PlanPricing.Compute(PricingModel.Flat, 1000m, null, [], 0, null, discountPercent: 150m).Total);
    }

    [Fact]
    public void Quantities_are_checked_against_the_plan()
    {
        var plan = new Plan { Name = "Growth", PricingModel = PricingModel.PerUnit, UnitLabel = "seats", MinUnits = 3, MaxUnits = 50, IncludedUnits = 5 };
        // The plan's minimum of 3 is accepted, while 2 and 51 fall outside 3 to 50. A per-unit
        // plan requires a quantity.
        Assert.Null(PlanPricing.CheckQuantity(plan, 3));
        Assert.Equal("Choose how many seats.", PlanPricing.CheckQuantity(plan, null));
        Assert.Equal("At least 3 seats on Growth.", PlanPricing.CheckQuantity(plan, 2));
        Assert.Equal("At most 50 seats on Growth.", PlanPricing.CheckQuantity(plan, 51));
        Assert.Equal("The quantity cannot be negative.", PlanPricing.CheckQuantity(plan, -1));
        // The default quantity is the minimum units if set, then the included units, and 1 when
        // neither is set.
        Assert.Equal(3, PlanPricing.DefaultQuantity(plan));
        plan.MinUnits = null;
        Assert.Equal(5, PlanPricing.DefaultQuantity(plan));
        plan.IncludedUnits = 0;
        Assert.Equal(1, PlanPricing.DefaultQuantity(plan));
        plan.PricingModel = PricingModel.Flat;
        // Flat plans take no quantity, so the default is null and a null quantity passes the
        // check.
        Assert.Null(PlanPricing.DefaultQuantity(plan));
        Assert.Null(PlanPricing.CheckQuantity(plan, null));
    }

    [Fact]
    public void Quotes_total_and_summarise()
    {
        var d = new DateOnly(2026, 7, 1);
        // Q fixes every quote field except the change type, whether it applies now, the total and
        // the credit back. The date d appears in the renewal wording.
        SubscriptionQuote Q(SubscriptionChangeType t, bool now, decimal total, decimal creditBack = 0m) =>
            new(t, now, d, "Basic", "Pro", BillingCycle.Monthly, 999m, 10, 30, 0m, 0m, 0m, 0m, total, Quantity: 4, CreditBack: creditBack);
        Assert.Equal("Moves to Pro at renewal on 01 Jul 2026; nothing to pay now.", Q(SubscriptionChangeType.Upgrade, false, 0m).Summary);
        // An immediate upgrade quotes the total including GST for the rest of the period. Without
        // an immediate change, the move is stated for the renewal date with nothing to pay.
        Assert.Equal("Moves to Pro now; ₹354.00 including GST for the rest of this period.", Q(SubscriptionChangeType.Upgrade, true, 354m).Summary);
        Assert.Equal("Moves to Pro now; nothing to pay now and ₹120.50 is credited for the unused time.", Q(SubscriptionChangeType.Downgrade, true, 0m, 120.5m).Summary);
        // CreditText only exists when there is credit back, as the null for the upgrade below
        // shows.
        Assert.Equal("₹120.50 credit for the unused time, spent on the next invoices.", Q(SubscriptionChangeType.Downgrade, true, 0m, 120.5m).CreditText);
        Assert.Null(Q(SubscriptionChangeType.Upgrade, true, 1m).CreditText);

        AddOnQuote A(int from, int to, bool now, decimal total, DateOnly? until = null, decimal setup = 0m, bool withdraws = false) =>
            new(1, "sms", "SMS pack", from, to, now, d, 10m, BillingCycle.Monthly, 10m, 10, 30, 0m, 0m, total, false, withdraws, setup, until);
        // A is called with the old count, the new count, whether the change applies now, the
        // total, an optional end date, a set-up fee and a withdraw flag.
        Assert.Equal("SMS pack: 5 from today; ₹59.00 including GST for the rest of this period.", A(2, 5, true, 59m).Summary);
        Assert.Equal("SMS pack: 5 from today until 31 Mar 2027; ₹59.00 including GST (set-up ₹20.00 included).", A(2, 5, true, 59m, new DateOnly(2027, 3, 31), 20m).Summary);
        // A new count of zero reads as removal, and a change that does not apply now is dated.
        Assert.Equal("SMS pack removed from 01 Jul 2026; nothing to pay now.", A(2, 0, false, 0m).Summary);
        // Lowering the count today gives no refund.
        Assert.Equal("SMS pack down to 1 today; no refund.", A(2, 1, true, 0m).Summary);
        // Withdrawing a scheduled change overrides the other wording and keeps the old count.
        Assert.Equal("The scheduled change is withdrawn; SMS pack stays at 2.", A(2, 5, true, 59m, withdraws: true).Summary);

        var bundle = new BundleQuote("Shop+Books", BillingCycle.Monthly, 10m, [new("KG", "Pro", 999.99m, null), new("KB", "Lite", null, null), new("KP", "Pro", 0.01m, null)]);
        // Lines with a null price add nothing, so 999.99 + 0.01 = 1000. GST is 18% of that total:
        // 180.
        Assert.Equal((1000m, 180m), (bundle.Total, bundle.Gst));
        // 18% of 0.5 is 0.09, with no rounding loss.
        Assert.Equal(0.09m, new BundleQuote("x", BillingCycle.Monthly, 0m, [new("a", "b", 0.5m, null)]).Gst);
    }
}
