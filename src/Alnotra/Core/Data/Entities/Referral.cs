using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Entities;

// ───────────────────────── Referral ─────────────────────────
// One row per signup the customer-share tracker attributed to a referrer org.
// State machine: SignedUp → Qualified → RewardPending → RewardIssued; or branches
// to Expired (window lapsed) / Rejected (abuse / duplicate / self-referral).
// CouponCode is captured separately from the state machine because the discount
// applied at signup is independent of whether the referral eventually qualifies.

public class Referral
{
    public Guid Id { get; set; }
    public Guid ReferrerOrganisationId { get; set; }
    /// <summary>
    /// If this equals ReferrerOrganisationId, it is a self-referral, which is one of the reasons a
    /// row ends up Rejected.
    /// </summary>
    public Guid ReferredOrganisationId { get; set; }
    public string Code { get; set; } = null!;
    public short? ProductId { get; set; }
    public int? ProgrammeId { get; set; } // snapshot of the programme in force at signup

    public ReferralStatus Status { get; set; } = ReferralStatus.SignedUp;
    /// <summary>
    /// Only meaningful when Status is Rejected.
    /// </summary>
    public string? RejectReason { get; set; }

    /// <summary>
    /// Customer coupon applied at signup via the public referral
    /// portal. Distinct from the proposal's <c>referred_discount_coupon_id</c>
    /// because that integer FK assumed a stable coupon-id space; CouponCode is
    /// the SaaS platform's natural business key and avoids inventing a parallel id space.
    /// </summary>
    public string? CouponCode { get; set; }
    /// <summary>
    /// Set together with CouponCode. It stays recorded even if the referral later ends Expired or
    /// Rejected.
    /// </summary>
    public DateTime? CouponAppliedAtUtc { get; set; }

    public DateTime SignedUpAtUtc { get; set; }
    public DateTime? ConvertedAtUtc { get; set; }
    public Guid? FirstInvoiceId { get; set; }
    /// <summary>
    /// Null until a reward is worked out. It is expected to be set on RewardIssued rows, alongside
    /// CreditId.
    /// </summary>
    public decimal? RewardAmount { get; set; }
    public Guid? CreditId { get; set; } // FK to the accounting module's customer_credits — strictly 1:1 to RewardIssued referrals
}
