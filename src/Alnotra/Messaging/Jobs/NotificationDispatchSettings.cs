namespace Alnotra.Messaging.Jobs;

/// <summary>
/// Notification dispatch tuning.
/// </summary>
public class NotificationDispatchSettings
{
    public const string SectionName = "NotificationDispatch";

    public int PollIntervalSeconds { get; set; } = 10;
    public int BatchSize { get; set; } = 50;
    /// <summary>
    /// Once MaxAttempts is used up without a successful send, a request becomes Abandoned instead
    /// of staying Failed for retry.
    /// </summary>
    public int MaxAttempts { get; set; } = 4;
    public int RetryBackoffBaseMinutes { get; set; } = 1;
    /// <summary>Minutes a request may sit <c>Sending</c> before it is treated as stuck.</summary>
    public int StuckSendingMinutes { get; set; } = 10;
}
