namespace Alnotra.Core.Data.Content;

/// <summary>
/// Build-time projection of one catalog plan (<c>ProductPlan</c> row) that a public site block would
/// show — the price ladder the tenant site draws for a product block (Per-User / Flat / Seat /
/// Tiered / …, monthly + yearly anchors).
/// </summary>
/// <param name="Name">The catalog <c>ProductPlan.Name</c> — e.g. "Per-User", "Team", "Tiered".</param>
/// <param name="Tagline">The catalog <c>ProductPlan.Tagline</c> — the inline supporting text under the price.</param>
/// <param name="TrialDays"><c>ProductPlan.TrialDays</c> — 0 means no free trial.</param>
/// <param name="Prices">One <see cref="SitePlanPrice"/> per interval (Monthly / Yearly / Term…).</param>
/// <param name="UnitLabel">Catalog-config <c>unitLabel</c> (e.g. "seat").</param>
/// <param name="AnnualSavePercent"> Catalog-config <c>annualSavePercent</c> — the monthly-savings badge value.</param>
/// <param name="PricesIncludeTax">Catalog-config <c>pricesIncludeTax</c> — whether the shown prices include tax.</param>
/// <param name="Highlights">The marketing bullet lines of the plan.</param>
public sealed record SitePlan(
    string Name,
    string Tagline,
    short TrialDays,
    IReadOnlyList<SitePlanPrice> Prices,
    string? UnitLabel = null,
    int? AnnualSavePercent = null,
    bool PricesIncludeTax = false,
    IReadOnlyList<string>? Highlights = null);
