namespace Alnotra.Ui;

/// <summary>
/// Single source of truth for what each business status implies.
///
/// Centralising it keeps a subscription, an invoice and a ticket meaning the same
/// thing when they show the same colour.
/// </summary>
public static class StatusTones
{
    private static readonly Dictionary<string, Tone> Map = Build();

    private static Dictionary<string, Tone> Build()
    {
        var d = new Dictionary<string, Tone>(StringComparer.OrdinalIgnoreCase);
        void Add(Tone t, params string[] names)
        {
            foreach (string n in names) d[Key(n)] = t;
        }

        Add(Tone.Ok, "Active", "Paid", "Delivered", "Read", "Verified", "Resolved", "Won", "Approved", "Healthy", "Operational", "Accepted", "Confirmed", "Captured", "Succeeded", "Enabled");
        Add(Tone.Info, "Trial", "Trialing", "Open", "Contacted", "Demo scheduled", "In trial", "Sent", "Processing", "Scheduled", "Queued", "Provisioning");
        Add(Tone.Warn, "Past due", "Pending", "Partially paid", "Submitted", "On hold", "SLA at risk", "Expiring", "Degraded", "Low balance", "Locked", "Stale", "PendingVerification");
        Add(Tone.Bad, "Suspended", "Overdue", "Failed", "Undeliverable", "Rejected", "Breached", "Lost", "Blocked", "Outage", "Disabled", "Abandoned");
        Add(Tone.Neutral, "Draft", "Cancelled", "Expired", "Archived", "Closed", "Void", "Removed", "Suppressed", "Revoked", "WrittenOff");
        return d;
    }

    private static string Key(string s) => s.Replace(" ", "").Replace("_", "").Replace("-", "");

    /// <summary>Tone for a status string. Unknown values are neutral — never silently good or bad.</summary>
    public static Tone For(string? status) =>
        status is not null && Map.TryGetValue(Key(status), out var t) ? t : Tone.Neutral;

    /// <summary>CSS modifier used by the <c>.pill</c> classes.</summary>
    public static string CssClass(Tone tone) => tone switch
    {
        Tone.Ok => "ok",
        Tone.Info => "info",
        Tone.Warn => "warn",
        Tone.Bad => "bad",
        _ => "neutral",
    };
}
