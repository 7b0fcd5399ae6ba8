namespace Alnotra.Core.Data.Practices;

/// <summary>
/// Reason codes, grace period and event name for a change of who pays for a
/// workspace.
/// </summary>
public sealed class PracticePayerService
{
    /// <summary>
    /// How long a workspace with nobody linked keeps running after its payer
    /// goes away.
    /// </summary>
    public const int DefaultGraceDays = 15;

    /// <summary>The client withdrew the request, or removed the firm.</summary>
    public const string MovedByClient = "moved_by_client";

    /// <summary>The practice ended the engagement.</summary>
    public const string MovedByPractice = "moved_by_practice";

    /// <summary>
    /// A reason code. Like every const here, its text is copied into each calling assembly at build
    /// time, so a changed value only reaches callers once they are rebuilt.
    /// </summary>
    public const string EngagementEnded = "engagement_ended";

    /// <summary>The practice was closed.</summary>
    public const string PracticeClosed = "practice_closed";

    /// <summary>The workspace was closed.</summary>
    public const string WorkspaceClosed = "workspace_closed";

    /// <summary>
    /// The practice's own charge failed past grace.
    /// </summary>
    public const string PracticeUnpaid = "practice_unpaid";

    public const string AcceptedRequest = "accepted_request";

    public const string SetUp = "set_up";

    /// <summary>Raised when a workspace's payer changes.</summary>
    public const string PayerChangedEvent = "workspace.payer_changed";
}
