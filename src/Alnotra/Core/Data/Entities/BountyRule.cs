using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Entities;

// ───────────────────────── BountyRule ─────────────────────────
// Instant one-time payout when a qualifying event happens. Multiple active
// rules can match a given event (different partner types earn differently);
// the bounty engine sums across matches.
//
// ProductId NULL  → applies across all products.
// PartnerType NULL → applies to all partner types. (Until the EMPLOYEE flow
//                    ships the bounty engine can only see AGENCY/RESELLER/REFERRAL.)
// ValidFrom NULL → no lower bound; ValidTo NULL → open-ended.

public class BountyRule
{
    public int Id { get; set; }
    public short? ProductId { get; set; }
    /// <summary>
    /// A null here or in ProductId widens the rule. One event can then match several rows, and each
    /// match adds to the summed payout.
    /// </summary>
    public PartnerType? PartnerType { get; set; }
    /// <summary>
    /// Trigger is the one required match key. With PerUnit set, an Amount of 6.25 on an event of 80
    /// units posts 500.
    /// </summary>
    public BountyTrigger Trigger { get; set; }
    /// <summary>
    /// Bounty value. Interpreted per PerUnit:
    ///  * <c>PerUnit=false</c> (default): absolute amount per event —
    ///    the legacy behaviour (e.g. ₹500 per signup).
    ///  * <c>PerUnit=true</c>: marginal — amount × event quantity,
    ///    where the event reports its quantity via
    ///    <see cref="BountyOutbox.Quantity"/>. UPLOAD_12M_VOLUME_VOUCHERS
    ///    events of 80 vouchers → Amount × 80.
    /// </summary>
    public decimal Amount { get; set; }
    /// <summary>
    /// When true, <see cref="Amount"/> is a per-unit rate and the
    /// fractional bounty posts as Amount × Quantity. Default false.
    /// </summary>
    public bool PerUnit { get; set; }
    /// <summary>
    /// Payout hold window. NULL/0 = post straight to ledger as today. &gt;0 = a bounty
    /// earned by a breach event (matching SLA_BREACH_COMPENSATION_MAJOR / _MINOR) posts to
    /// <c>partner_bounties_hold</c> until ReleaseDue catches it up the next day, applying
    /// any DISPUTE_RAISED / REVERSAL_RAISED row in the window first. Per-row, so the set
    /// matches the commission monthly hold days independently.
    /// </summary>
    public short? HoldDays { get; set; }
    public DateOnly? ValidFrom { get; set; }
    public DateOnly? ValidTo { get; set; }
    /// <summary>
    /// An inactive rule is skipped even inside its validity window. Because matches are summed,
    /// switching one off lowers the payout instead of blocking it.
    /// </summary>
    public bool IsActive { get; set; } = true;

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[]? RowVer { get; set; }
}
