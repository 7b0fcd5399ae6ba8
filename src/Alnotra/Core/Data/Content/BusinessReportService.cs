/*
 * Holds a fixed, shared list of management report definitions grouped under Retention, Revenue,
 * Growth, Support and Messaging, along with two public limits and a lookup. The list is built
 * once, when the class is first used, and every caller reads the same instance. Nothing in this
 * class adds to or changes that list. Handles tells a caller whether a report type string belongs
 * to this catalogue, so a request can be routed here before any work is done. Every entry sets
 * both HasChart and HasSummary to true.
 */
using Alnotra.Core.Common;
using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Content;

/// <summary>
/// The management reports' catalogue.
/// </summary>
public sealed class BusinessReportService
{
    /// <summary>
    /// The reports this service handles; <see cref="Handles"/> checks a type
    /// against it.
    /// </summary>
    public static readonly IReadOnlyList<ReportDefinition> Catalogue =
    [
        new ReportDefinition("retention.churn", "Retention", "Churn and retention",
            "Paying workspaces and MRR at the start of each month, how many left (logo churn) and how much revenue was lost or gained from them (revenue churn, net retention), by product and plan.",
            HasChart: true, HasSummary: true),
        new ReportDefinition("retention.churn_reasons", "Retention", "Churn by reason",
            "Churned workspaces and MRR each month by the reason given at cancellation (console, staff or offboarding), by product.",
            HasChart: true, HasSummary: true),
        new ReportDefinition("retention.cohorts", "Retention", "Sign-up cohorts",
            "Workspaces grouped by the month they signed up: how many still have access 0-11 months later and how many ever paid.",
            HasChart: true, HasSummary: true),
        new ReportDefinition("revenue.movements", "Revenue", "MRR movements",
            "Each month's MRR waterfall by product: opening, new, expansion, contraction, churn, reactivation and closing.",
            HasChart: true, HasSummary: true),
        new ReportDefinition("revenue.margin", "Revenue", "Margin by product",
            "Revenue before GST less messaging charges, payment gateway fees and partner commission, by product.",
            HasChart: true, HasSummary: true),
        new ReportDefinition("revenue.dunning", "Revenue", "Dunning and recovery",
            "Invoices that entered dunning in the period by the furthest stage reached: recovered, written off, still open and the recovery rate; failed payments, workspaces in dunning by step, notices to resolution, suspensions, staff reviews and the live queue with notice delivery.",
            HasChart: true, HasSummary: true),
        new ReportDefinition("growth.onboarding", "Growth", "Onboarding throughput",
            "Workspaces signed up in the period through provisioning, each onboarding step, activation and first payment, with the days each took.",
            HasChart: true, HasSummary: true),
        new ReportDefinition("growth.trials", "Growth", "Trials",
            "Trials started each month: converted to paid, expired, still running, conversion rate and days to convert.",
            HasChart: true, HasSummary: true),
        new ReportDefinition("support.load", "Support", "Support load",
            "Tickets opened and closed in the period by product and category, still open, SLA breaches and CSAT.",
            HasChart: true, HasSummary: true),
        new ReportDefinition("messaging.monitor", "Messaging", "Communication monitor",
            "Messages queued in the period by product and channel: sent, failed, skipped, in flight, failure rate and wallet charges.",
            HasChart: true, HasSummary: true),
        new ReportDefinition("messaging.health", "Messaging", "Message delivery health",
            "Totals and sent / failed rates by channel, the daily trend per channel and the days a channel looks like it had an outage (enough messages and a high failure rate).",
            HasChart: true, HasSummary: true),
    ];

    /// <summary>
    /// A day limit published alongside the catalogue. Because it is a const, compiled callers copy
    /// its value in at build time, so other assemblies keep the old number until they are rebuilt.
    /// </summary>
    public const int MessagingMaxDays = 366;

    /// <summary>
    /// Twelve months fits the cohorts report's description, which tracks access 0-11 months after
    /// sign-up, giving offsets 0 through 11. Being const, its value is also baked into callers, so
    /// changing it needs them recompiled.
    /// </summary>
    public const int CohortMonths = 12;

    /// <summary>
    /// Scans the catalogue in order and stops at the first match. String == is ordinal and
    /// case-sensitive, so "retention.churn" is handled but "Retention.Churn" is not. With eleven
    /// entries, a linear scan costs little.
    /// </summary>
    public static bool Handles(string type) => Catalogue.Any(c => c.Type == type);
}
