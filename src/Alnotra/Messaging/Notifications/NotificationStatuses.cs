using System;
using System.Collections.Generic;
using System.Linq;

namespace Alnotra.Messaging.Notifications;

/// <summary>
/// The status machine every notification request moves through. Named constants (not an enum)
/// because the wire response and the database row both store these same literal values.
/// </summary>
public static class NotificationStatuses
{
    /// <summary>
    /// Rows and the wire store these literals as they are, so renaming one changes persisted data.
    /// </summary>
    public const string Queued = "Queued";
    public const string Sending = "Sending";
    public const string Sent = "Sent";
    public const string Failed = "Failed";
    /// <summary>Retry budget exhausted without a successful send — see
    /// <c>NotificationDispatchSettings.MaxAttempts</c>.</summary>
    public const string Abandoned = "Abandoned";
    /// <summary>Channel has no live dispatch path — recorded, not faked as a successful send.</summary>
    public const string Skipped = "Skipped";
    /// <summary>
    /// Downstream delivery confirmation, beyond <c>Sent</c> (= "accepted by the channel API").
    /// </summary>
    public const string Delivered = "Delivered";
    /// <summary>See <see cref="Delivered"/>.</summary>
    public const string Read = "Read";
    /// <summary>
    /// ReconciliationRequired is in All but in none of Dispatchable, Terminal or InFlight, so those
    /// groupings never pick it up.
    /// </summary>
    public const string ReconciliationRequired = "ReconciliationRequired";

    /// <summary>
    /// This set is case-insensitive, so IsValid accepts any casing. Normalize returns the listed
    /// spelling, passes null through as null and leaves unknown values unchanged.
    /// </summary>
    public static readonly IReadOnlySet<string> All = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        Queued,
        Sending,
        Sent,
        Failed,
        Abandoned,
        Skipped,
        "Blocked",
        Delivered,
        Read,
        ReconciliationRequired,
    };

    /// <summary>States picked up for dispatch — <c>Queued</c> for a first attempt,
    /// <c>Failed</c> to retry.</summary>
    public static readonly string[] Dispatchable = [Queued, Failed];

    /// <summary>Every outcome that is terminal (retries exhausted included).</summary>
    public static readonly string[] Terminal = [Sent, Abandoned, Skipped, Delivered, Read];

    /// <summary>
    /// Failed is both Unsuccessful and Dispatchable. It keeps being retried until the attempt cap
    /// turns it into Abandoned.
    /// </summary>
    public static readonly string[] Unsuccessful = [Failed, Abandoned];

    /// <summary>
    /// Queued is both in flight and dispatchable. Sending is in flight but is never picked up for
    /// dispatch.
    /// </summary>
    public static readonly string[] InFlight = [Queued, Sending, "Blocked"];

    public static bool IsValid(string? value) => value is not null && All.Contains(value);

    /// <summary>Case-normalizes a status reference equal to one of <c>All</c> to that same
    /// shared constant instance — the status-side counterpart to
    /// <see cref="NotificationChannels.Normalize"/>.</summary>
    public static string Normalize(string? value)
        => value is null
            ? value!
            : All.FirstOrDefault(v => string.Equals(v, value, StringComparison.OrdinalIgnoreCase)) ?? value;
}
