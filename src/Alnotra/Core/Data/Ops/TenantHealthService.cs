using System.Text.Json;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops
{
    /// <summary>One workspace reduced to four questions and an answer.</summary>
    /// <param name="Activity">0–100 from recency of use.</param>
    /// <param name="Usage">0–100 from whether usage was reported this or last month.</param>
    public sealed record HealthParts(
        int Activity,
        string ActivityWhy,
        int Payment,
        string PaymentWhy,
        int Tickets,
        string TicketsWhy,
        int Usage,
        string UsageWhy);

    /// <summary>One health-board row.</summary>
    public sealed record TenantHealthRow(
        Guid TenantId,
        string Tenant,
        string Product,
        Guid OrganisationId,
        string Organisation,
        TenantStatus Status,
        TenantHealthScore Score);

    /// <summary>
    /// <para>Tenant health: one score per workspace, so the people who talk to customers
    /// do not need to know what a heartbeat is.</para>
    /// <para>Four parts, combined as a weighted mean, then banded.</para>
    /// <list type="table">
    /// <item><term>Activity</term>    <description>days since the last sign-in.</description></item>
    /// <item><term>Payment</term>      <description>worst overdue invoice.</description></item>
    /// <item><term>Tickets</term>      <description>open tickets, and tickets breaching SLA.</description></item>
    /// <item><term>Usage</term>        <description>whether anything was reported this or last month.</description></item>
    /// </list>
    /// <para>Weights and band thresholds come from <see cref="HealthWeights"/>.</para>
    /// </summary>
    public sealed class TenantHealthService
    {
        /// <summary>Event name for a changed health score.</summary>
        public const string HealthChangedEvent = "tenant.health_changed";

        private readonly IOpsGateway _gw;

        public TenantHealthService(IOpsGateway gw) => _gw = gw;

        /// <summary>Scores one tenant through the ops gateway.</summary>
        public Task<(TenantHealthScore score, HealthParts parts)?> ComputeAsync(
            Guid tenantId, CancellationToken ct = default)
            => _gw.CallAsync<(TenantHealthScore, HealthParts)?>(
                "TenantHealthService.ComputeAsync", false, new object[] { tenantId }, ct);

        /// <summary>Weights fetched through the ops gateway.</summary>
        public Task<HealthWeights> WeightsAsync(CancellationToken ct = default)
            => _gw.CallAsync<HealthWeights>("TenantHealthService.WeightsAsync", false, Array.Empty<object?>(), ct);

        // ── Arithmetic, pure ──────────

        /// <summary>Weighted mean of the four parts, 0–100.  Zero total weight is read as equal weights.</summary>
        public static int Combine(HealthParts p, HealthWeights w)
        {
            var total = w.Activity + w.Payment + w.Tickets + w.Usage;
            // A negative total also falls back to the plain mean. For example, parts summing to
            // 250 give 62.5, which rounds to 63.
            if (total <= 0)
                return (int)Math.Round((p.Activity + p.Payment + p.Tickets + p.Usage) / 4m, MidpointRounding.AwayFromZero);

            // Example: parts 100, 40, 80, 20 with weights 2, 1, 1, 0 give 320 / 4 = 80. A zero
            // weight drops its part entirely.
            var weighted = p.Activity * w.Activity + p.Payment * w.Payment + p.Tickets * w.Tickets + p.Usage * w.Usage;
            return (int)Math.Round(weighted / (decimal)total, MidpointRounding.AwayFromZero);
        }

        /// <summary>Band for a score.  Bands from <see cref="HealthWeights"/> are inclusive at the bottom.</summary>
        public static TenantHealthBand Band(int score, HealthWeights w)
            => score < w.CriticalBelow ? TenantHealthBand.Critical
             : score >= w.AtRiskBelow ? TenantHealthBand.Healthy
             : TenantHealthBand.AtRisk;

        /// <summary>
        /// Bands are inclusive at the top: 7.5 days scores 80, 61 days scores 0, and a sign-in
        /// after nowUtc scores 100. Never signed in scores 0.
        /// </summary>
        public static int ActivityScore(DateTime? lastSignInUtc, DateTime nowUtc)
        {
            if (lastSignInUtc is null) return 0;
            var days = (nowUtc - lastSignInUtc.Value).TotalDays;
            return days <= 7 ? 100 : days <= 14 ? 80 : days <= 30 ? 50 : days <= 60 ? 20 : 0;
        }

        /// <summary>
        /// Trial is tested first and never scores above 25: 25 with no overdue invoices, otherwise
        /// 10. Suspended, Closed and Overdue score 0 whatever the invoices say.
        /// </summary>
        public static int PaymentScore(TenantStatus status, int overdueInvoices, int maxDaysOverdue)
            => status is TenantStatus.Trial
                ? Math.Min(25, overdueInvoices == 0 ? 25 : 10)
                : status is TenantStatus.Suspended or TenantStatus.Closed or TenantStatus.Overdue ? 0
                : overdueInvoices == 0 ? 100
                : maxDaysOverdue <= 7 ? 70
                : maxDaysOverdue <= 30 ? 40
                : 10;

        /// <summary>Tickets open, and how many are past response/resolve SLA.  Each breach costs 20.</summary>
        public static int TicketScore(int open, int breached)
            => Math.Max(0, (open <= 2 ? (open == 0 ? 100 : 80) : open <= 5 ? 50 : 20) - 20 * breached);

        /// <summary>
        /// Never having reported scores 50, above the 20 for a workspace that reported before but
        /// not in this or last month.
        /// </summary>
        public static int UsageScore(decimal thisOrLastMonth, bool everReported)
            => thisOrLastMonth > 0 ? 100 : everReported ? 20 : 50;

        /// <summary>
        /// Account state: what is wrong with this workspace as an account, in the one or
        /// two sentences a care rep opens with.  Worst condition wins, then the account's
        /// own status; a healthy account says why it is healthy.
        /// </summary>
        /// <param name="tracksActivity">False for products that report no business activity; dormancy is not read for them.</param>
        /// <param name="lastActivityUtc">Activity timestamp, or null if the product has never reported one.</param>
        /// <param name="activity30d">30-day total, for the healthy-case wording only.</param>
        /// <param name="dormantDays">Days without activity after which the workspace counts as dormant.</param>
        /// <param name="atRiskDays">Days without activity after which the workspace counts as at risk.</param>
        public static (TenantHealthState state, string reason) State(
            TenantStatus status,
            int overdueInvoices,
            DateOnly? oldestDue,
            bool tracksActivity,
            DateTime? lastActivityUtc,
            decimal activity30d,
            DateTime nowUtc,
            int dormantDays,
            int atRiskDays)
        {
            // Status is checked before invoices, so a suspended, closed or overdue workspace reads
            // Lapsed even when it also has overdue invoices.
            if (status is TenantStatus.Suspended or TenantStatus.Closed or TenantStatus.Overdue)
                return (TenantHealthState.Lapsed, "This workspace is switched off and cannot trade.");

            if (overdueInvoices > 0)
                return (TenantHealthState.Overdue, $"{overdueInvoices} overdue invoice(s), oldest due {oldestDue:dd MMM yyyy}.");

            // The pattern binds as tracksActivity && (status is Active or DataMigration or Trial),
            // so dormancy is read only for those three statuses.
            if (tracksActivity && status is TenantStatus.Active or TenantStatus.DataMigration or TenantStatus.Trial)
            {
                // A product that has never reported activity is Dormant whatever the thresholds
                // are.
                if (lastActivityUtc is null)
                    return (TenantHealthState.Dormant, "No business activity reported yet: onboarding may have stalled.");
                // Days are floored, so 29.9 days counts as 29. Dormant is tested first, so when
                // both thresholds are met the workspace is Dormant.
                var days = (int)Math.Floor((nowUtc - lastActivityUtc.Value).TotalDays);
                if (days >= dormantDays)
                    return (TenantHealthState.Dormant, $"No business activity in {days} days: closed, stuck or about to leave. Worth a call.");
                if (days >= atRiskDays)
                    return (TenantHealthState.AtRisk, $"No business activity in {days} days.");
                return (TenantHealthState.Healthy, $"{activity30d:0.##} in business activity over the last 30 days.");
            }

            // Reached when activity is not tracked, or when it is tracked but the status is
            // outside Active, DataMigration and Trial.
            return (TenantHealthState.Healthy, tracksActivity ? $"Status {status}." : "The product reports no business activity; scored on sign-ins, payments, support and usage.");
        }

        /// <summary>Persisted details as a dictionary, tolerating missing or damaged JSON.</summary>
        public static IReadOnlyDictionary<string, string> Details(TenantHealthScore s)
        {
            if (string.IsNullOrEmpty(s.DetailsJson))
                return new Dictionary<string, string>();
            try
            {
                // The JSON literal null deserializes to null, and that also yields an empty
                // dictionary.
                return JsonSerializer.Deserialize<Dictionary<string, string>>(s.DetailsJson) ?? new Dictionary<string, string>();
            }
            catch (JsonException)
            {
                // Malformed JSON, or values that are not strings, raise JsonException and give an
                // empty dictionary instead.
                return new Dictionary<string, string>();
            }
        }
    }

    /// <summary>Filters for the tenant-health board.</summary>
    public sealed record TenantHealthFilter(
        TenantHealthBand? Band = null,
        TenantHealthState? State = null,
        short? ProductId = null,
        Guid? PartnerId = null,
        string? Sort = null,
        int Take = 500);
}
