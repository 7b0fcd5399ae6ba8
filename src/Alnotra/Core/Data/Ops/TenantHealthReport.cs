/*
 * Fetches tenant health rows from the ops gateway for a filter and turns a list of them into a
 * ReportTable. The table has one string row per tenant and one KPI per health state. All numbers
 * are formatted with the invariant culture, money with two decimals and dates as yyyy-MM-dd. Table
 * works only on the rows it is given, so callers fetch first and then format.
 */
using System.Globalization;
using Alnotra.Core.Common.Time;
using Alnotra.Core.Data;
using Alnotra.Core.Data.Content;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops;

public sealed class TenantHealthReport
{
    private readonly IOpsGateway _gw;
    public TenantHealthReport(IOpsGateway gw) { _gw = gw; }

    public Task<IReadOnlyList<TenantHealthDetail>> ListAsync(TenantHealthFilter f, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<TenantHealthDetail>>("TenantHealthReport.ListAsync", false, new object?[] { f }, ct);
    /// <summary>
    /// Only AtRisk gets a spaced label; every other state uses its enum name as it stands.
    /// </summary>
    public static string StateName(TenantHealthState s) => s == TenantHealthState.AtRisk ? "At risk" : s.ToString();
    public static ReportTable Table(IReadOnlyList<TenantHealthDetail> rows)
    {
        // This builds twenty-two cells per row, in the same order as the header array below. Null
        // optional fields become empty strings. Activity30d uses "0.##", so 3.456 prints as "3.46"
        // and 2.0 as "2".
        var body = rows.Select(r => (IReadOnlyList<string>)new[]
        {
            r.Tenant, r.Slug, r.Product, r.Organisation, r.Status.ToString(),
            StateName(r.Score.HealthState), r.Score.StateDetail ?? "", r.Score.Score.ToString(CultureInfo.InvariantCulture),
            r.Score.Band.ToString(), r.Plan ?? "", Money(r.Mrr), Money(r.Owed),
            r.OverdueInvoices.ToString(CultureInfo.InvariantCulture), r.OldestOverdue?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) ?? "",
            r.OverLimits.ToString(CultureInfo.InvariantCulture), r.LimitDetail ?? "", r.Partner ?? "",
            r.Activation?.ToString(CultureInfo.InvariantCulture) ?? "", When(r.LastActivityUtc),
            r.DaysSinceActivity?.ToString(CultureInfo.InvariantCulture) ?? "", r.Activity30d.ToString("0.##", CultureInfo.InvariantCulture),
            When(r.CreatedAtUtc),
        }).ToList();
        // One KPI is built per TenantHealthState value, in declaration order, and states with no
        // rows still appear with "0". An empty input gives every KPI as "0".
        var kpis = Enum.GetValues<TenantHealthState>()
            .Select(s => new ReportKpi(StateName(s), rows.Count(r => r.Score.HealthState == s).ToString(CultureInfo.InvariantCulture)))
            .ToList();
        // Inserting or moving a header also means changing the body cells above at the same
        // position, or the columns shift.
        return new ReportTable("Tenant health",
            new[] { "Workspace", "Slug", "Product", "Organisation", "Status", "Health", "Why", "Score", "Band", "Plan",
                "MRR", "Owed", "Overdue invoices", "Oldest overdue", "Limits exceeded", "Over limits (used / limit)", "Partner",
                "Activation %", "Last activity", "Days since activity", "Activity, 30 days", "Created" },
            body,
            "Health: Suspended, Delinquent (an overdue Alnotra invoice), Dormant (no business activity for the " +
            "dormant days, or never), At risk, Healthy. Score 0-100 from sign-ins, payments, support and usage. " +
            "Business activity comes from the product metrics feed; products that report none are never Dormant.")
        { Kpis = kpis };
    }
    /// <summary>
    /// There is no thousands separator: 1234.5 becomes "1234.50".
    /// </summary>
    internal static string Money(decimal m) => m.ToString("0.00", CultureInfo.InvariantCulture);
    /// <summary>
    /// A null time gives an empty string. Otherwise the time passes through Ist.FromUtc before the
    /// date is taken, so the shown day is the converted one, not the UTC day.
    /// </summary>
    internal static string When(DateTime? utc) => utc is { } t ? Ist.FromUtc(t).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : "";
}
