using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Entities;

// ───────────────────────── ReferralProgramme ─────────────────────────
// Single-tenant config — exactly one row
// per database. Toggle `IsActive` off to stop recording new
// referrals without unlinking already-earned rewards.

public class ReferralProgramme
{
    public int Id { get; set; }
    /// <summary>NULL = all products.</summary>
    public short? ProductId { get; set; }
    /// <summary>
    /// Switching this off stops new referrals only. Existing Referral rows still point here through
    /// ProgrammeId, so keep the row.
    /// </summary>
    public bool IsActive { get; set; }
    public ReferralRewardType RewardType { get; set; } = ReferralRewardType.Flat;
    /// <summary>
    /// Read according to RewardType; with Flat, this is the reward amount itself.
    /// </summary>
    public decimal RewardValue { get; set; }
    public decimal? RewardCap { get; set; }
    public int? MaxRewardsPerReferrer { get; set; }
    public int? CreditExpiryDays { get; set; }
    /// <summary>
    /// The window within which a referral must qualify. Once it lapses, the Referral moves to
    /// Expired.
    /// </summary>
    public int? ConversionWindowDays { get; set; }
    /// <summary>
    /// When set, referred orgs may apply this coupon at signup to redeem
    /// the referral. The coupon itself carries the
    /// discount via the standard coupons machinery; this column is
    /// the FK-less strictly-1:1 link from programme to the coupon code.
    /// Reward-credit triggers may also restrict to invoices the coupon
    /// actually discounted.
    /// </summary>
    public string? ReferredCouponCode { get; set; }
    public string? Terms { get; set; }

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[]? RowVer { get; set; }
}
