/*
 * Defines keyed settings for operations and the platform. In each class a dictionary pairs every
 * key's default text with a description, the keys are kept as string constants, and async calls
 * fetch stored values through OpsGateway.Current. A caller can load all OpsSettings values at once
 * with LoadAsync and read integers from that dictionary with Int. Int falls back to the default
 * when a key is missing or its value is not an integer. A caller can also ask the gateway for a
 * single integer with IntAsync. PlatformSettings also splits a raw settings string into a cleaned
 * list of product codes.
 */
using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;
using System.Globalization;
namespace Alnotra.Core.Data.Ops;
public static class OpsSettings
{
    /// <summary>Defaults applied when a key has no value yet. Kept beside the reader so adding a
    /// setting means adding one line here and a constant below.</summary>
    public static readonly IReadOnlyDictionary<string, (string Value, string Description)> Defaults =
        new Dictionary<string, (string, string)>
        {
            // Defaults are held as text and parsed only when Int reads them. The four health
            // weights default to 30, 30, 20 and 20, which add up to 100.
            [AssistMaxConsentHours] = ("168", "Longest support-access consent an owner can give (hours)."),
            [AssistSessionMinutes] = ("60", "How long one assist session lasts (minutes), never beyond the consent."),
            [AssistRequestMinutes] = ("240", "How long a request for support access waits for the business's answer before it expires (minutes)."),
            [AssistRequestRecipients] = ("10", "How many owners and admins of the business are told about a request for support access."),
            [AssistBreakGlassMinutes] = ("15", "Longest break-glass assist session over a pending request (minutes, read-only, never extended; at most 15)."),
            [AssistPartnerPolicyApplies] = ("0", "1 = a partner's assist follows the business's consent policy; 0 = a partner always waits for the business's answer."),
            [SlaMinimumImpact] = ("3", "Least incident impact that counts as downtime for the SLA (2 Minor, 3 Major, 4 Critical)."),
            [BackupTargetRpoMinutes] = ("60", "Target recovery point (minutes of data that may be lost)."),
            [BackupTargetRtoMinutes] = ("240", "Target recovery time (minutes to be back in service)."),
            [HealthWeightActivity] = ("30", "Tenant health: weight of sign-in activity."),
            [HealthWeightPayment] = ("30", "Tenant health: weight of payment status."),
            [HealthWeightTickets] = ("20", "Tenant health: weight of support tickets."),
            [HealthWeightUsage] = ("20", "Tenant health: weight of reported usage."),
            [HealthAtRiskBelow] = ("70", "Tenant health: a score below this is At risk."),
            [HealthCriticalBelow] = ("40", "Tenant health: a score below this is Critical."),
            [HealthDormantDays] = ("14", "Tenant health: a workspace with no business activity for this many days (or never) is Dormant."),
            [HealthAtRiskDays] = ("7", "Tenant health: a workspace with no business activity for this many days is At risk."),
            [MetricsLogKeepDays] = ("40", "Days raw product metric records are kept after they are rolled up into daily figures (at least 36)."),
            [BreachBoardHours] = ("72", "Hours from detection to the detailed report to the Data Protection Board."),
            [BreachPrincipalHours] = ("72", "Hours from detection to telling affected data principals."),
            [BreachCertInHours] = ("6", "Hours from detection to reporting a cyber incident to CERT-In."),
            [DpaVersion] = ("2026-10", "Current version of the Alnotra data processing addendum that organisations accept."),
        };
    /// <summary>
    /// Each key here needs a matching entry in Defaults. When a stored value is missing or
    /// unparsable, Int looks the key up there, so a missing entry throws KeyNotFoundException
    /// instead of falling back.
    /// </summary>
    public const string AssistMaxConsentHours = "assist.max_consent_hours";
    public const string AssistSessionMinutes = "assist.session_minutes";
    public const string AssistRequestMinutes = "assist.request_minutes";
    public const string AssistRequestRecipients = "assist.request_recipients";
    public const string AssistBreakGlassMinutes = "assist.break_glass_minutes";
    public const string AssistPartnerPolicyApplies = "assist.partner_policy_applies";
    public const string SlaMinimumImpact = "sla.min_impact";
    public const string BackupTargetRpoMinutes = "ops.backup.target_rpo_minutes";
    public const string BackupTargetRtoMinutes = "ops.backup.target_rto_minutes";
    public const string HealthWeightActivity = "health.weight.activity";
    public const string HealthWeightPayment = "health.weight.payment";
    public const string HealthWeightTickets = "health.weight.tickets";
    public const string HealthWeightUsage = "health.weight.usage";
    public const string HealthAtRiskBelow = "health.band.at_risk_below";
    public const string HealthCriticalBelow = "health.band.critical_below";
    public const string HealthDormantDays = "health.dormant_days";
    public const string HealthAtRiskDays = "health.at_risk_days";
    public const string MetricsLogKeepDays = "metrics.log_keep_days";
    public const string BreachBoardHours = "privacy.breach.board_hours";
    public const string BreachPrincipalHours = "privacy.breach.principal_hours";
    public const string BreachCertInHours = "privacy.breach.certin_hours";
    public const string DpaVersion = "privacy.dpa_version";
    /// <summary>
    /// Fetches all stored OpsSettings values in one gateway call. Passing the result to Int reads
    /// several integers without a round trip for each.
    /// </summary>
    public static Task<IReadOnlyDictionary<string, string>> LoadAsync(object db, CancellationToken ct = default) => OpsGateway.Current.CallAsync<IReadOnlyDictionary<string, string>>("OpsSettings.LoadAsync", false, System.Array.Empty<object>(), ct);
    /// <summary>Integer setting with a fallback; non-numeric values fall back too.</summary>
    public static Task<int> IntAsync(object db, string key, CancellationToken ct = default) => OpsGateway.Current.CallAsync<int>("OpsSettings.IntAsync", false, new object[] { key }, ct);
    /// <summary>Integer from an already-loaded dictionary.</summary>
    public static int Int(IReadOnlyDictionary<string, string> values, string key) =>
        Int(values.GetValueOrDefault(key), key);
    /// <summary>
    /// TryParse with NumberStyles.Integer accepts surrounding white space and a leading sign. For
    /// example, " 45 " gives 45. Values such as "abc", "1,000", a number above int.MaxValue or a
    /// null from a missing key fail the parse and return the parsed default instead. Stored "abc"
    /// under health.weight.activity therefore yields 30. The fallback parses the default with
    /// int.Parse, so reading a key whose default text is not an integer throws FormatException
    /// whenever the stored value does not parse.
    /// </summary>
    static int Int(string? v, string key) => int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) ? n
        : int.Parse(Defaults[key].Value, CultureInfo.InvariantCulture);
}
/// <summary>Platform-owned settings: probe retention and maintenance notice.</summary>
public static class PlatformSettings
{
    /// <summary>
    /// Asks the gateway for one platform integer, passing the key as the only argument.
    /// PlatformSettings has no local Int helper, so parsing and fallback happen on the gateway's
    /// side.
    /// </summary>
    public static Task<int> IntAsync(object db, string key, CancellationToken ct = default) => OpsGateway.Current.CallAsync<int>("PlatformSettings.IntAsync", false, new object[] { key }, ct);
    /// <summary>Product codes a settings value names, trimmed, upper-cased, empty strings removed.</summary>
    public static IReadOnlyList<string> ProductCodes(string? raw)
    {
        // Null, empty or all-white-space input gives an empty list rather than null, so callers
        // can test Count directly.
        if (string.IsNullOrWhiteSpace(raw)) return new List<string>();
        // Commas, semicolons, spaces, tabs and line breaks all separate codes. Codes longer than
        // 10 characters are dropped, and duplicates are removed after upper-casing. For example, "
        // hs;crm ,HS,averyverylongcode" becomes HS and CRM, because "averyverylongcode" has 17
        // characters.
        return raw.Split(new[] { ',', ';', ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries)
                  .Select(c => c.Trim().ToUpperInvariant())
                  .Where(c => c.Length is > 0 and <= 10)
                  .Distinct().ToList();
    }
    /// <summary>
    /// Fetches all stored PlatformSettings values in one gateway call.
    /// </summary>
    public static Task<IReadOnlyDictionary<string, string>> LoadAsync(object db, CancellationToken ct = default) => OpsGateway.Current.CallAsync<IReadOnlyDictionary<string, string>>("PlatformSettings.LoadAsync", false, System.Array.Empty<object>(), ct);
    /// <summary>
    /// The keys are const, so they can be used in this initializer even though they are declared
    /// below. The entries use the indexer form, so a repeated key replaces the earlier entry
    /// instead of throwing.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, (string Value, string Description)> Defaults =
        new Dictionary<string, (string, string)>
        {
            // Every value is text, even the numeric ones. The blocked domain list is
            // comma-separated, and each purge entry holds one of the words its description names.
            [ProbeResultDays] = ("30", "Days uptime probe results are kept."),
            [MaintenanceAnnounceHours] = ("72", "Hours before a maintenance window starts that tenants are told (banner and email)."),
            [MaintenanceMaxHours] = ("24", "Longest maintenance window that can be scheduled (hours)."),
            [OwnerCancelDays] = ("14", "Days an owner has to cancel a closure they started in the console."),
            [GenesisBatchRows] = ("20000", "Rows sealed per run when the audit rows written before the hash chain are sealed."),
            [SignupBlockedDomains] = ("mailinator.com,guerrillamail.com,10minutemail.com,tempmail.com,temp-mail.org,yopmail.com,trashmail.com,sharklasers.com,getnada.com,dispostable.com", "Throw-away e-mail domains refused at sign-up (comma-separated)."),
            [PurgeLogUsage] = ("delete", "Purge: raw usage records of the workspace in AlnotraCoreLog (delete or retain)."),
            [PurgeLogWebhookDeliveries] = ("anonymise", "Purge: delivery log of the workspace's events in AlnotraCoreLog (anonymise clears the response text; delete; retain)."),
            [PurgeLogAudit] = ("redact", "Purge: the workspace's audit rows (redact blanks change details, IP and browser and keeps them verifiable; retain keeps them as they are)."),
            [PurgeMessagingLogs] = ("anonymise", "Purge: the workspace's message log (anonymise masks the address and clears the content; the rows stay because message charges point at them)."),
            [PurgeMessagingInbound] = ("delete", "Purge: messages received for the workspace (delete or anonymise)."),
            [PurgePaymentsPersonal] = ("anonymise", "Purge: payer name, phone and email on the workspace's payments are masked (anonymise; payments are financial records and are never deleted)."),
            ["signup.risk.hold_enabled"] = ("0", "Hold risky sign-ups for review (1) or only score them (0)."),
            ["signup.risk.hold_score"] = ("50", "A sign-up scoring this or more is held for review (0-100)."),
            ["signup.risk.disposable_domain"] = ("30", "Risk points: e-mail at a throw-away domain."),
            ["signup.risk.repeat_ip"] = ("20", "Risk points: another sign-up from the same IP in 24 hours."),
            ["signup.risk.high_velocity_ip"] = ("40", "Risk points: a burst of sign-ups from one IP (see the next setting)."),
            ["signup.risk.high_velocity_count"] = ("3", "Earlier sign-ups from one IP in 24 hours that count as a burst."),
            ["signup.risk.repeat_email"] = ("25", "Risk points: the e-mail or mobile signed up before (90 days)."),
            ["signup.risk.no_phone"] = ("10", "Risk points: no verified mobile number."),
            ["signup.risk.implausible_name"] = ("15", "Risk points: the business or owner name looks made up."),
            ["signup.review_expiry_days"] = ("7", "Days a held sign-up waits for review before it is closed."),
            ["signup.verify_business_email"] = ("1", "Verify the business e-mail with a code at sign-up (1) or not (0)."),
            [SignupBusinessEmailOptionalProducts] = ("", "Products whose sign-up does not require a business e-mail (comma-separated codes, e.g. HS); the owner's e-mail is used when it is left blank."),
            [MessagingOutageMinMessages] = ("5", "Messaging health: a day and channel is flagged as a possible outage only with at least this many messages."),
            ["forms.turnstile_site_key"] = ("", "Enquiry forms: the Cloudflare Turnstile site key (public). Its secret is the Forms:Turnstile:Secret configuration of the API and the public site."),
            ["forms.otp_alarm_per_hour"] = ("200", "Enquiry forms: codes one site may send in an hour before the ops alert (metric forms.otp_sends_1h)."),
            ["forms.otp_pause_per_hour"] = ("500", "Enquiry forms: codes one site may send in an hour before sending pauses until staff resume it."),
            [MessagingOutageFailurePercent] = ("30", "Messaging health: the failure rate (per cent) at or above which a day and channel is flagged as a possible outage."),
        };
    /// <summary>
    /// Only some Defaults keys have constants. The signup.risk, signup review and verify, and forms
    /// entries are keyed by literal strings, so code reading them has to use exactly the same
    /// spelling.
    /// </summary>
    public const string MessagingOutageMinMessages = "messaging.outage_min_messages";
    public const string MessagingOutageFailurePercent = "messaging.outage_failure_percent";
    public const string OwnerCancelDays = "lifecycle.owner_cancel_days";
    public const string ProbeResultDays = "probe.result_days";
    public const string MaintenanceAnnounceHours = "maintenance.announce_hours";
    public const string MaintenanceMaxHours = "maintenance.max_hours";
    public const string GenesisBatchRows = "audit.genesis_batch_rows";
    public const string SignupBlockedDomains = "signup.blocked_email_domains";
    public const string SignupBusinessEmailOptionalProducts = "signup.business_email_optional_products";
    public const string PurgeLogUsage = "purge.log.usage_records";
    public const string PurgeLogWebhookDeliveries = "purge.log.webhook_deliveries";
    public const string PurgeLogAudit = "purge.log.audit_events";
    public const string PurgeMessagingLogs = "purge.messaging.notification_logs";
    public const string PurgeMessagingInbound = "purge.messaging.inbound_messages";
    public const string PurgePaymentsPersonal = "purge.payments.personal_fields";
}
