using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Plans;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>The back-office side of the commercial setup: bundles, plans, pricing, add-ons and migrations, every call
/// routed through <see cref="IOpsGateway"/>.</summary>
public sealed class CommercialAdmin
{
    /// <summary>
    /// Shared by every commercial call. Argument arrays are matched by position, so adding a
    /// parameter also means adding it to the array in the right place.
    /// </summary>
    private readonly IOpsGateway _gw;

    public CommercialAdmin(IOpsGateway gw)
    {
        _gw = gw;
    }

    // ─────────────────────────── bundles ───────────────────────────

    public Task<IReadOnlyList<BundleRow>> BundlesAsync(CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<BundleRow>>("CommercialAdmin.BundlesAsync", false, [], ct);

    /// <summary>
    /// The gateway is asked for an unnamed tuple. The names Id, Code and Name come from this
    /// method's return type and are matched by position.
    /// </summary>
    public Task<IReadOnlyList<(int Id, string Code, string Name)>> BundlePlanChoicesAsync(CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<(int, string, string)>>("CommercialAdmin.BundlePlanChoicesAsync", false, [], ct);

    public Task<ActionResult> SaveBundleAsync(StaffActor actor, BundleInput input, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("CommercialAdmin.SaveBundleAsync", true, [input], ct);

    public Task<ActionResult> SubscribeBundleAsync(StaffActor actor, int bundleId, string organisation, BillingCycle cycle, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("CommercialAdmin.SubscribeBundleAsync", false, [bundleId, organisation, cycle], ct);

    /// <summary>The feature rows of one product, for the commercial setup.</summary>
    public Task<IReadOnlyList<FeatureCommercialRow>> FeaturesAsync(short productId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<FeatureCommercialRow>>("CommercialAdmin.FeaturesAsync", false, [productId], ct);

    /// <summary>What moving a plan's subscribers to its latest version would touch (no write).</summary>
    public Task<VersionMigrationPreview?> MigrationPreviewAsync(int planId, CancellationToken ct = default)
        => _gw.CallAsync<VersionMigrationPreview?>("CommercialAdmin.MigrationPreviewAsync", false, [planId], ct);

    /// <summary>
    /// A null module id or null grace days goes over as null. Nothing is defaulted here.
    /// </summary>
    public Task<ActionResult> SaveFeatureLimitsAsync(StaffActor actor, short productId, int featureId,
        int? moduleId, short? graceDays, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("CommercialAdmin.SaveFeatureLimitsAsync", true, [productId, featureId, moduleId, graceDays], ct);

    /// <summary>
    /// The subscription ids go over as the collection given, with no filtering or de-duplication
    /// here.
    /// </summary>
    public Task<ActionResult> MigrateToLatestAsync(StaffActor actor, int planId, IReadOnlyCollection<Guid> subscriptionIds, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("CommercialAdmin.MigrateToLatestAsync", false, [planId, subscriptionIds], ct);

    public Task<PlanCommercialView?> PlanAsync(int planId, CancellationToken ct = default)
        => _gw.CallAsync<PlanCommercialView?>("CommercialAdmin.PlanAsync", false, [planId], ct);

    /// <summary>Save the plan's pricing from the add-a-price form; the result comes back with the new price's id.</summary>
    public Task<(ActionResult, int? NewPriceId)> SavePricingAsync(StaffActor actor, int planId, PricingForm form, CancellationToken ct = default)
    {
        // The tuple is matched by position: the action result first, then the new price's id,
        // which may be null.
        return _gw.CallAsync<(ActionResult, int?)>("CommercialAdmin.SavePricingAsync", true, [planId, form], ct);
    }

    /// <summary>One add-on with its price rows, for the commercial-setup add-on screen.</summary>
    public Task<AddOnCommercialView?> AddOnAsync(int addOnId, CancellationToken ct = default)
        => _gw.CallAsync<AddOnCommercialView?>("CommercialAdmin.AddOnAsync", true, [addOnId], ct);

    /// <summary>Save an add-on's pricing model — kind, target product or plan, and model.</summary>
    public Task<ActionResult> SaveAddOnModelAsync(StaffActor actor, int addOnId, AddOnKind kind,
        short? targetProductId, int? targetPlanId, PricingModel model, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("CommercialAdmin.SaveAddOnModelAsync", true,
            [addOnId, kind, targetProductId, targetPlanId, model], ct);

    public Task<ActionResult> AddAddOnPriceAsync(StaffActor actor, int addOnId, decimal amount, DateOnly? from,
        IReadOnlyList<TierInput> tiers, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("CommercialAdmin.AddAddOnPriceAsync", true, [addOnId, amount, from, tiers], ct);

    /// <summary>Save the unit amount and tiers of one plan price.</summary>
    public Task<ActionResult> SavePlanPriceUnitsAsync(StaffActor actor, int planPriceId, decimal? unitAmount,
        IReadOnlyList<TierInput> tiers, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>("CommercialAdmin.SavePlanPriceUnitsAsync", true, [planPriceId, unitAmount, tiers], ct);

    /// <summary>Parse tier text — one tier per line or <c>;</c>, <c>up-to amount per-unit</c>. The unlimited band is
    /// <c>*</c>, <c>-</c> or <c>+</c>; an unreadable up-to reads as -1, and a line without a readable amount is skipped.</summary>
    public static IReadOnlyList<TierInput> ParseTiers(string? text)
    {
        var tiers = new List<TierInput>();
        // Null text reads as empty and yields an empty list. Entries split on newline or ';',
        // blanks are dropped and each entry is trimmed, so a trailing '\r' from Windows line ends
        // goes away.
        foreach (var line in (text ?? "").Split(['\n', ';'], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            // Space, tab and comma all separate fields, so "100,5" reads as up-to 100 with amount
            // 5, not as one number.
            var parts = line.Split([' ', '\t', ','], StringSplitOptions.RemoveEmptyEntries);
            // A lone field cannot carry an amount, so the line is skipped.
            if (parts.Length < 2) continue;
            // Invariant culture keeps "2.5" meaning two and a half whatever the server locale. For
            // example, "500 2.5 0.1" gives up-to 500, amount 2.5, per-unit 0.1, and "abc 3" gives
            // up-to -1, amount 3.
            int? upTo = parts[0] is "*" or "-" or "+" ? null : int.TryParse(parts[0], System.Globalization.NumberStyles.Integer,
                System.Globalization.CultureInfo.InvariantCulture, out var n) ? n : -1;
            // An unreadable amount drops the whole line, even when its up-to was readable.
            if (!decimal.TryParse(parts[1], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var amount)) continue;
            // A missing or unreadable per-unit becomes 0, so "* 10" is the unlimited band at 10
            // with 0 per unit. Fields after the third are ignored.
            var per = parts.Length > 2 && decimal.TryParse(parts[2], System.Globalization.NumberStyles.Number,
                System.Globalization.CultureInfo.InvariantCulture, out var unit) ? unit : 0m;
            // Tiers keep the entered order. Duplicate or out-of-order up-to values are neither
            // sorted nor merged.
            tiers.Add(new TierInput(upTo, amount, per));
        }
        return tiers;
    }
}
