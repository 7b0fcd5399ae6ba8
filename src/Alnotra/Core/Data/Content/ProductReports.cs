/*
 * Holds a fixed catalogue of report definitions, built once when the type loads, and answers
 * whether a report type string is in it. Instances carry no state, so all use goes through the
 * static members.
 */
namespace Alnotra.Core.Data.Content;

/// <summary>
/// Catalogue of ready-made reports and dashboard charts.
/// </summary>
public sealed class ProductReports
{
    /// <summary>Widest range a report serves, in days.</summary>
    public const int MaxDays = 366;

    /// <summary>
    /// Handles compares each entry's Type with ordinal, case-sensitive string equality, so
    /// "Plans.Mix" would not match "plans.mix". An entry added here becomes handled at once.
    /// </summary>
    public static readonly IReadOnlyList<ReportDefinition> Definitions =
    [
        new("plans.mix", "Plans", "Plan mix and plan changes",
            "Paying workspaces and MRR by plan at each month end, and every upgrade and downgrade in the period with its MRR change.",
            true, true),
        new("usage.volume", "Usage", "Product usage volume",
            "Any product metric (orders, bookings, API requests, messages per channel …) per day: the trend, by plan and the busiest workspaces. Volume only, never revenue.",
            true, true, Open: true),
        new("payments.gateway_health", "Payments", "Payment gateway health",
            "Payments started through each gateway and account in the period: succeeded, failed, still pending and the success rate, Alnotra's own accounts and workspaces' own.",
            true, true),
        new("integrations.health", "Integrations", "Integration health",
            "Third-party integrations the products report (aggregators, POS, channel managers): how many are fine, failing or not synced, and the list of the ones in trouble.",
            false, true),
    ];

    /// Whether the given type is a report in the catalogue.
    public static bool Handles(string type) => Definitions.Any(d => d.Type == type);

    /// <summary>
    /// The constructor is empty, and no instance member depends on it.
    /// </summary>
    public ProductReports()
    {
    }
}
