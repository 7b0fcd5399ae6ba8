namespace Alnotra.Admin.Services;

/// <summary>A job's health as the heartbeat board sees it.</summary>
public sealed record JobHealth(string Name, DateTime LastBeatUtc, bool Stale, int ConsecutiveFailures, string LastError);

/// <summary>An active subscription that ends inside the warning window - the lead-loop’s “trial ending” signal.</summary>
public sealed record TrialEnding(Guid TenantId, string Name, string Product, DateTime EndsUtc);

/// <summary>
/// The operations console’s headline - the whole-platform numbers an ops manager opens first.
/// </summary>
public sealed record DashboardView(
    int Organisations,
    int Tenants,
    int Users,
    int Staff,
    IReadOnlyList<CountBy> TenantsByStatus,
    IReadOnlyList<CountBy> TenantsByProduct,
    int MessagesToday,
    int FailedToday,
    IReadOnlyList<CountBy> MessagesByChannel,
    IReadOnlyList<JobHealth> Jobs,
    IReadOnlyList<TrialEnding> TrialsEnding);
