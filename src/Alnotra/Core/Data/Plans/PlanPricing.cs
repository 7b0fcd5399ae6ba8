using System.Globalization;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Plans;

/// <summary>How a plan's price is computed.</summary>
public static class PlanPricing
{
    /// <summary>
    /// Computes the price of a plan with a breakdown into line items.
    /// </summary>
    /// <param name="model">Pricing model (Flat, PerUnit, Tiered, or Volume).</param>
    /// <param name="baseAmount">Base amount (flat or recurring cost).</param>
    /// <param name="unitAmount">Per-unit amount (if PricingModel is PerUnit).</param>
    /// <param name="tiers">Tiered pricing configuration with unit ranges and rates.</param>
    /// <param name="includedUnits">Units included in base amount (no charge).</param>
    /// <param name="quantity">Selected quantity (if user chose specific count).</param>
    /// <param name="unitLabel">Optional human-readable unit name (e.g., "properties", "users").</param>
    /// <param name="discountPercent">Bundle discount percentage (0–100).</param>
    public static PriceBreakdown Compute(PricingModel model, decimal baseAmount, decimal? unitAmount, IReadOnlyList<PriceTier> tiers, int includedUnits, int? quantity, string? unitLabel = null, decimal discountPercent = 0m)
    {
        var lines = new List<PriceLine>();
        // A blank or whitespace label falls back to "units", so line text never shows an empty
        // unit name.
        var unitWord = string.IsNullOrWhiteSpace(unitLabel) ? "units" : unitLabel!.Trim();
        decimal extra = 0m;                 // What the variable part adds on top of the base.
        int billable = 0;              // Units charged for, beyond what's included.

        if (model == PricingModel.Flat)
            lines.Add(new PriceLine("Plan price", baseAmount));
        else
        {
            // A missing or negative quantity counts as zero, and a negative included count as
            // none. With 12 chosen and 5 included, 7 units are billable.
            var q = Math.Max(quantity ?? 0, 0);
            billable = Math.Max(q - Math.Max(includedUnits, 0), 0);
            if (baseAmount > 0)
                lines.Add(new PriceLine(includedUnits > 0
                    ? $"Base price ({N(includedUnits)} {unitWord} included)"
                    : "Base price", baseAmount));

            // Tiers are sorted by upper bound, with an open-ended tier (no UpTo) last. A null tier
            // list prices nothing beyond the base.
            var ordered = (tiers ?? Array.Empty<PriceTier>()).OrderBy(t => t.UpTo ?? int.MaxValue).ToList();
            switch (model)
            {
                case PricingModel.PerUnit:
                    extra = R(billable * (unitAmount ?? 0m));
                    if (billable > 0) lines.Add(new PriceLine($"{N(billable)} {unitWord} × {M(unitAmount ?? 0m)}", extra));
                    break;

                case PricingModel.Tiered:          // graduated: each slab at its own rate
                    var from = 0;
                    foreach (var t in ordered)
                    {
                        // With zero billable units the loop ends at once, so no tier's flat amount
                        // is charged.
                        if (from >= billable) break;
                        var upto = t.UpTo ?? int.MaxValue;
                        // UpTo bounds count billable units, after the included ones. With tiers up
                        // to 10 at ₹50 and open at ₹40, 15 billable units cost 10 × 50 + 5 × 40 =
                        // ₹700.
                        var inThis = Math.Min(billable, upto) - from;
                        // A tier whose bound does not pass the previous one, such as a duplicate
                        // UpTo, adds nothing and is skipped.
                        if (inThis <= 0) { from = upto; continue; }
                        // Each line is rounded before it is summed, so the lines always add up to
                        // the variable total.
                        var line = R(inThis * t.UnitAmount + t.FlatAmount);
                        extra += line;
                        lines.Add(new PriceLine(
                            $"{unitWord} {N(from + 1)}–{(t.UpTo is null ? "∞" : N(upto))}: {N(inThis)} × {M(t.UnitAmount)}"
                            + (t.FlatAmount > 0 ? " + " + M(t.FlatAmount) : ""), line));
                        from = upto;
                    }
                    break;

                case PricingModel.Volume:          // all units priced at the slab you land in
                    if (billable > 0 && ordered.Count > 0)
                    {
                        // Every unit is priced at the first tier whose bound covers the count.
                        // Past the last bound, the last tier applies. With 15 units and tiers up
                        // to 10 and 20, all 15 are priced at the 20 tier.
                        var slab = ordered.FirstOrDefault(x => (x.UpTo ?? int.MaxValue) >= billable) ?? ordered[^1];
                        extra = R(billable * slab.UnitAmount + slab.FlatAmount);
                        lines.Add(new PriceLine(
                            $"{N(billable)} {unitWord} × {M(slab.UnitAmount)} (volume tier up to {(slab.UpTo is null ? "∞" : N(slab.UpTo.Value))})"
                            + (slab.FlatAmount > 0 ? " + " + M(slab.FlatAmount) : ""), extra));
                    }
                    break;
            }
        }

        var subtotal = R(baseAmount + extra);
        // The discount is capped at 100%, and zero or negative values give none. On ₹1,000 at
        // 12.5%, the discount is ₹125.
        var disc = discountPercent > 0 ? R(subtotal * Math.Min(discountPercent, 100m) / 100m) : 0m;
        if (disc > 0) lines.Add(new PriceLine($"Bundle discount {discountPercent.ToString("0.##", CultureInfo.InvariantCulture)}%", -disc));

        return new PriceBreakdown(model, model == PricingModel.Flat ? null : quantity, billable,
            baseAmount, extra, disc, subtotal - disc, lines);
    }

    /// <summary>
    /// Validates whether a selected quantity is acceptable for the given plan.
    /// </summary>
    /// <param name="plan">Plan metadata.</param>
    /// <param name="quantity">Selected quantity (nullable).</param>
    /// <returns>Null if valid; error message if invalid.</returns>
    public static string? CheckQuantity(Plan plan, int? quantity)
    {
        if (plan.PricingModel == PricingModel.Flat) return null;            // a flat plan is taken as it is
        var unit = plan.UnitLabel ?? "units";
        if (quantity is null) return $"Choose how many {unit}.";
        if (quantity < 0) return "The quantity cannot be negative.";
        if (plan.MinUnits is { } min && quantity < min) return $"At least {min} {unit} on {plan.Name}.";
        if (plan.MaxUnits is { } max && quantity > max) return $"At most {max} {unit} on {plan.Name}.";
        return null;
    }

    /// <summary>
    /// Gets the default quantity to pre-fill for a plan, based on pricing model and constraints.
    /// </summary>
    /// <param name="plan">Plan metadata.</param>
    /// <returns>Default quantity value (nullable).</returns>
    public static int? DefaultQuantity(Plan plan) => plan.PricingModel == PricingModel.Flat ? null : plan.MinUnits ?? (plan.IncludedUnits > 0 ? plan.IncludedUnits : 1);

    // ---- presentation helpers ---------------------------------------------------

    private static decimal R(decimal v) => Math.Round(v, 2, MidpointRounding.AwayFromZero);
    /// <summary>
    /// Indian digit grouping, so 1234567 shows as "12,34,567".
    /// </summary>
    private static string N(int v) => v.ToString("N0", CultureInfo.GetCultureInfo("en-IN"));
    private static string M(decimal v) => "₹" + v.ToString("N2", CultureInfo.GetCultureInfo("en-IN"));
}
