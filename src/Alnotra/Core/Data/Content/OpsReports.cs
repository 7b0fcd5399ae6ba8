using System.Globalization;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Time;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Content;

/// <summary>
/// The report definitions for the hub's own support, onboarding and sales screens, with the helpers their
/// queries share.
///
/// The underlying dates are UTC <c>timestamp</c>s, normalised to the Indian day with
/// <see cref="Ist.FromUtc"/> before the period boundary is taken, so a request raised at
/// 23:40 IST does not fall into the previous day's month.
/// </summary>
public static class OpsReports
{
    /// <summary>
    /// Handles looks types up in this list, so a report type not listed here is refused.
    /// </summary>
    public static readonly IReadOnlyList<ReportDefinition> Definitions = new[]
    {
        new ReportDefinition("support.resolution", "Support", "Support resolution",
            "Tickets raised in the period by priority, by month and by category: answered, resolved, reopened, still "
            + "open, median first response and median resolution (hours).",
            true, true, null, false),
        new ReportDefinition("support.agents", "Support", "Support by agent",
            "Per staff member: tickets assigned, resolved, replies written, median first response and resolution; and "
            + "the tickets nobody holds.",
            true, true, "reports.staff", false),
        new ReportDefinition("support.workspaces", "Support", "Workspaces raising tickets",
            "The workspaces that raised most tickets in the period: tickets, per month, open now and median first response.",
            true, true, null, false),
        new ReportDefinition("support.backlog", "Support", "Support backlog now",
            "Open tickets now by product: unanswered, the oldest unanswered (hours), unassigned, reopened and still "
            + "open, past their SLA.",
            false, true, null, false),
        new ReportDefinition("ops.onboarding_capacity", "Growth", "Onboarding capacity",
            "Organisations and workspaces created per week and per staff member (staff-created vs self-serve, with or "
            + "without a partner), days to provision and to activate, and the backlog.",
            true, true, "reports.staff", false),
        new ReportDefinition("sales.pipeline", "Growth", "Sales pipeline and conversion",
            "Enquiries in the period by stage, owner, city, source and month: conversion of arrivals and of decided, "
            + "median hours to first contact, won value, and the uncontacted backlog now.",
            true, true, "reports.staff", false),
    };

    /// <summary>True for a type this class has a query for — the gate that stops a stray POST from inventing one.</summary>
    public static bool Handles(string type) => Definitions.Any(d => d.Type == type);

    /// <summary>Midnight IST at the start of the given day, as a UTC instant.</summary>
    private static DateTime Start(DateOnly d) =>
        DateTime.SpecifyKind(d.ToDateTime(TimeOnly.MinValue).AddMinutes(-330), DateTimeKind.Utc);
    /// <summary>
    /// Invariant culture keeps report figures the same whatever the server's locale.
    /// </summary>
    private static string N(int n) => n.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Always two decimals and no thousands separator, so 1234.5 gives "1234.50".
    /// </summary>
    private static string M(decimal m) => m.ToString("0.00", CultureInfo.InvariantCulture);

    /// <summary>
    /// Converting to IST first matters: 18:40 UTC on a month's last day is already 00:10 IST on the
    /// next month.
    /// </summary>
    private static string Month(DateTime utc) => Ist.FromUtc(utc).ToString("yyyy-MM", CultureInfo.InvariantCulture);

    private static string Pct(int part, int whole)
    {
        // An empty whole shows a dash rather than dividing by zero.
        if (whole == 0)
        {
            return "—";
        }

        // "0.#" drops a trailing zero, so 1 of 2 gives "50 %" and 1 of 3 gives "33.3 %".
        var v = 100m * part / whole;
        return v.ToString("0.#", CultureInfo.InvariantCulture) + " %";
    }

    /// <summary>
    /// Resolved and Closed both count as finished.
    /// </summary>
    private static bool Done(CaseStatus s) => s is CaseStatus.Resolved or CaseStatus.Closed;

    private static string Median(IEnumerable<double> xs)
    {
        var l = xs.Order().ToList();
        // No values gives a dash.
        if (l.Count == 0)
        {
            return "—";
        }

        // An even count averages the two middle values, so 1, 2, 4, 7 gives 3.
        var m = l.Count % 2 == 1 ? l[l.Count / 2] : (l[(l.Count / 2) - 1] + l[l.Count / 2]) / 2;
        return m.ToString("0.#", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// An unknown product id prints "?" rather than failing.
    /// </summary>
    private static string ProductNote(ReportParams p, IReadOnlyDictionary<short, string> products) =>
        p.ProductId is { } pid ? $"Product: {products.GetValueOrDefault(pid, "?")}." : "All products.";

    private static DateOnly WeekStart(DateTime utc)
    {
        // Take the IST date first, so a late-evening UTC instant lands on the Indian day.
        var d = DateOnly.FromDateTime(Ist.FromUtc(utc));
        // This maps Monday to 0 and Sunday to 6, so weeks start on Monday. A Sunday steps back six
        // days.
        return d.AddDays(-(((int)d.DayOfWeek + 6) % 7));
    }
}
