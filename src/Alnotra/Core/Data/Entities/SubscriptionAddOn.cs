namespace Alnotra.Core.Data.Entities;

/// <summary>
/// An active instance of a units-kind AddOn attached to one subscription — the
/// multi-device SKUs (Alnotra.Comm extension, Alnotra.FinTrack multi-company, Alnotra.Identity advanced
/// reporting) are the canonical examples. StartsOn/EndsOn bound the per-unit
/// entitlement to a specific term; subsequent quantity changes are modelled by
/// ending the current row and starting a new one, never by UPDATE — keeping
/// billing history reconstructable on any given date.
/// </summary>
public class SubscriptionAddOn
{
    public Guid Id { get; set; }
    public Guid SubscriptionId { get; set; }
    public int AddOnId { get; set; }                  // AddOns.Id (units-kind)
    /// <summary>
    /// A quantity change ends this row and starts another. Raising 2 to 5 mid-term leaves a row
    /// with 2 that ends and a row with 5 that starts on the change date.
    /// </summary>
    public int Quantity { get; set; }
    public DateOnly StartsOn { get; set; }
    /// <summary>
    /// Null while the line is open. To find the quantity held on a date, pick the row whose
    /// StartsOn to EndsOn range covers that date.
    /// </summary>
    public DateOnly? EndsOn { get; set; }

    /// <summary>
    /// For an onetime-kind active line: the parent term this charge was raised
    /// on — RenewSubscriptionCommand reads it to bill each charge-line on its
    /// own term. NULL until the FIRST renewal stamps it, which is the whole
    /// point: a row never billed (activated after the last run) still carries
    /// the ACTIVATION term here, so the next run prices at that term, not at
    /// the renewal date picked at merge.
    /// </summary>
    public DateOnly? TermEndsOn { get; set; }

    /// <summary>
    /// Stamped by the renewal run once the charge has been raised — a replay of
    /// a run re-renews the parent, so without this each line would be invoiced
    /// again on every run. Set by the SAME code path as the TermEndsOn advance.
    /// </summary>
    public Guid? RenewalInvoiceId { get; set; }

    /// <summary>
    /// When the NOT-RENEW-IN-CYCLE-ONE lapse note was raised for a cycle-1 active
    /// line whose parent won't renew — Subscription.PartiallyActive notifications,
    /// and the stamp that holds the note to one per line. NULL until noted.
    /// </summary>
    public DateTime? LapseNotifiedAtUtc { get; set; }
}
