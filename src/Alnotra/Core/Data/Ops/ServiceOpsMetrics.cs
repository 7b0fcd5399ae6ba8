/*
 * Holds a fixed catalogue of fifteen metric definitions, each with a dotted key, a description and
 * a unit label. Keys are grouped by prefix: five for backups, three for jobs, three for messages,
 * two for platform notices and two for capacity. Nothing here computes a value; it only names and
 * describes what is measured. The list is exposed as an IReadOnlyList, and consumers see the
 * entries in this order.
 */
namespace Alnotra.Core.Data.Ops;

public static class ServiceOpsMetrics
{
    /// <summary>
    /// Arguments follow the order key, description, unit. The flag entries use 1 for yes, as their
    /// descriptions say, and the "%" unit marks a share rather than a count. To add a metric, add
    /// one entry here with a key that is unique under its prefix.
    /// </summary>
    public static readonly IReadOnlyList<MetricDefinition> Definitions = new[]
    {
        new MetricDefinition("backups.schedules_silent", "Expected backups late or never reported", "backups"),
        new MetricDefinition("backups.last_failed", "Expected backups whose last run failed", "backups"),
        new MetricDefinition("backups.hours_since_last", "Hours since the oldest last good backup", "hours"),
        new MetricDefinition("backups.last_drill_rpo_over_target", "Last restore drill lost more data than the RPO target (1 = yes)", "flag"),
        new MetricDefinition("backups.last_drill_rto_over_target", "Last restore drill took longer than the RTO target (1 = yes)", "flag"),
        new MetricDefinition("jobs.product_stale", "Product jobs that missed their heartbeat", "jobs"),
        new MetricDefinition("jobs.product_failing", "Product jobs failing", "jobs"),
        new MetricDefinition("jobs.consecutive_failures_max", "Most consecutive failures of any job", "runs"),
        new MetricDefinition("messages.queue_depth", "Workspace messages waiting to be sent", "messages"),
        new MetricDefinition("messages.oldest_queued_minutes", "Age of the oldest workspace message waiting", "minutes"),
        new MetricDefinition("messages.queue_depth_top_tenant", "Most messages waiting for one workspace", "messages"),
        new MetricDefinition("platform_notices.queue_depth", "Platform notices waiting to be sent", "notices"),
        new MetricDefinition("platform_notices.oldest_minutes", "Age of the oldest platform notice waiting", "minutes"),
        new MetricDefinition("capacity.workspaces_live", "Live workspaces (trial, active, past due)", "workspaces"),
        new MetricDefinition("capacity.workspaces_vs_limit", "Live workspaces as a share of the sized ceiling", "%"),
    };
}
