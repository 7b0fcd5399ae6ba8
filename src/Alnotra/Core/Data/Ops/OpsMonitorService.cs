/*
 * Provides operations-monitoring data. The two instance methods pass drill and health requests to
 * the injected gateway, each under a fixed operation name and with no arguments. The static
 * members describe the metric catalogue and turn metric codes and severity bytes into display
 * names. The catalogue joins its own entries with the definitions from ServiceOpsMetrics and
 * ApiErrorRates. So a code added in either of those also gets a display name from MetricName,
 * which returns the first match.
 */
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;
namespace Alnotra.Core.Data.Ops;
/// <summary>
/// The injected gateway is the class's only dependency, and both instance methods reach it directly
/// rather than through OpsGateway.Current.
/// </summary>
public sealed class OpsMonitorService(IOpsGateway gw)
{
    /// <summary>
    /// Forwards to the gateway as "OpsMonitorService.DrillsAsync" with the flag false and an empty
    /// argument array. The rows and the Stale and Passed counts come back as one tuple, all worked
    /// out on the gateway's side.
    /// </summary>
    public Task<(IReadOnlyList<DrillRow> Rows, int Stale, int Passed)> DrillsAsync(CancellationToken ct = default) => gw.CallAsync<(IReadOnlyList<DrillRow> Rows, int Stale, int Passed)>("OpsMonitorService.DrillsAsync", false, System.Array.Empty<object>(), ct);
    /// <summary>What is measured, and in what unit.</summary>
    public static readonly IReadOnlyList<MetricDefinition> Metrics =
    [
        new("outbox.pending", "Product events waiting to be delivered", "events"),
        new("outbox.oldest_minutes", "Age of the oldest undelivered event", "minutes"),
        new("outbox.failing", "Events whose delivery has failed at least once", "events"),
        new("webhooks.failed_24h", "Webhook deliveries failed in 24 hours", "deliveries"),
        new("incidents.open", "Open status-page incidents", "incidents"),
        new("approvals.pending", "Approvals waiting for a second person", "requests"),
        new("dpdp.overdue", "DPDP requests past their deadline", "requests"),
        new("cases.breached_open", "Open cases past their SLA", "cases"),
        new("security.notification_due", "Security incidents with a notification due within 12 hours", "incidents"),
        new("audit.chain_broken", "Audit chain broken at the last check (1 = yes)", "flag"),
        new("backups.days_since_drill", "Days since the last passed restore drill", "days"),
        new("tenants.critical", "Workspaces with a Critical health score", "workspaces"),
        new("jobs.stale", "Background jobs that missed their heartbeat", "jobs"),
        new("jobs.failing", "Background jobs failing", "jobs"),
        new("messages.failed_1h", "Messages failed in the last hour", "messages"),
        new("forms.otp_sends_1h", "Most enquiry-form codes one site sent in the last hour", "codes"),
        ..ServiceOpsMetrics.Definitions,
        ..ApiErrorRates.Definitions,
    ];
    public const string AlertTemplate = "OpsAlert";
    /// <summary>Display name of a metric code; unknown codes show as-is.</summary>
    public static string MetricName(string code) => Metrics.FirstOrDefault(m => m.Code == code)?.Name ?? code;
    /// <summary>Display name of an incident severity.</summary>
    public static string SeverityName(byte s) => s switch { 1 => "Info", 3 => "Critical", _ => "Warning" };
    /// <summary>
    /// Uses the same forwarding as DrillsAsync, under its own operation name, and returns the
    /// gateway's HealthView unchanged.
    /// </summary>
    public Task<HealthView> ViewAsync(CancellationToken ct = default) => gw.CallAsync<HealthView>("OpsMonitorService.ViewAsync", false, System.Array.Empty<object>(), ct);
}
