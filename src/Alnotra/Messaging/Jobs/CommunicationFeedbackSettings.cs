namespace Alnotra.Messaging.Jobs;

/// <summary>
/// Tuning for the messaging feedback work (webhook translation + reconciliation). All
/// defaults are overridable per environment via environment variables
/// (<c>CommunicationFeedback__WebhookProcessingIntervalSeconds</c>, &amp;c.).
/// </summary>
public sealed class CommunicationFeedbackSettings
{
    /// <summary>
    /// Bound from this section. An environment key such as CommunicationFeedback__WebhookBatchSize
    /// maps to CommunicationFeedback:WebhookBatchSize under the .NET double-underscore convention.
    /// </summary>
    public const string SectionName = "CommunicationFeedback";

    /// <summary>Usage reporting is disabled by default.</summary>
    public bool UsageReportEnabled { get; set; }

    /// <summary>
    /// Units are in each name: seconds for the webhook interval, minutes for leases and the
    /// resolution interval, hours for windows and reporting.
    /// </summary>
    public int WebhookProcessingIntervalSeconds { get; set; } = 20;
    public int WebhookBatchSize { get; set; } = 100;
    /// <summary>Attempt cap for webhook processing.</summary>
    public int WebhookMaxAttempts { get; set; } = 5;
    public int WebhookClaimLeaseMinutes { get; set; } = 5;

    public int ResolutionIntervalMinutes { get; set; } = 15;
    public int ResolutionClaimLeaseMinutes { get; set; } = 10;

    /// <summary>Default resolution window when a request carries none.</summary>
    public int ResolutionWindowHours { get; set; } = 48;

    /// <summary>
    /// With UsageLagDays at 2, a period ending yesterday is not reconciled yet.
    /// </summary>
    public int UsageReportIntervalHours { get; set; } = 6;
    /// <summary>Never reconcile usage for a period ending less than this many days ago.</summary>
    public int UsageLagDays { get; set; } = 2;
    /// <summary>Tolerance between provider charge and wallet debits.</summary>
    public decimal UsageToleranceAmount { get; set; } = 0.01m;

    /// <summary>
    /// Whether the SMS platform's registered templates are synchronized.
    /// </summary>
    public bool TemplateSyncEnabled { get; set; } = true;
    public int TemplateSyncIntervalHours { get; set; } = 6;

    /// <summary>
    /// The SMS platform's template list path.
    /// </summary>
    public string TemplateListPath { get; set; } = "wrapper/waba/template";
}
