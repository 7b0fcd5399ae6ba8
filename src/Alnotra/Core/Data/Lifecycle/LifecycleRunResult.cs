namespace Alnotra.Core.Data.Lifecycle;

/// <summary>What a <see cref="LifecycleJob.RunAsync"/> tick did, per phase — the plan's dashboard.</summary>
/// <param name="Trials">The trial phases (start / remind / expire / restore).</param>
/// <param name="CheckoutsActivated">PendingInvoices settled by the sweep.</param>
/// <param name="Packages">The package phases (build CMSTransfer / assemble zip).</param>
/// <param name="ActivationRefreshed">PendingInvoices whose Tenant.Notes block the PII sweep rewrote — counted
/// off the <see cref="TenantActivationDetails.Erase"/> rows it returned, not a before/after diff of the column: a
/// scrub that didn't land (retention can't order two erasures' <c>CompletedAt</c>s apart) is not a refresh.</param>
public sealed record LifecycleRunResult(TrialRunResult Trials, int CheckoutsActivated,
    PackageRunResult Packages, int ActivationRefreshed)
{
    /// <summary>
    /// Every action the tick took, across all phases. For example, 1 trial started, 2 reminders and
    /// 3 packages built give 6. Trials and Packages must be non-null, or reading Total throws.
    /// </summary>
    public int Total => Trials.TrialsStarted + Trials.Reminders + Trials.Expired + Trials.Restored
        + CheckoutsActivated + Packages.Built + Packages.Assembled + Packages.Expired + ActivationRefreshed;
}
