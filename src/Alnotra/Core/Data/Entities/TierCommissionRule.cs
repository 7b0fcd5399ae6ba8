using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Entities;

// The monthly commission never came off TierDefinition — it was a hardcoded
// TierSetting.MonthlyCommission switch, so "partner +2% this quarter" could
// only be configured in code. This is the data-driven replacement, with the same
// single-window product shape as TierRule: Silver/+2/<product> reads "on a referral
// for that product a Silver-tier partner earns 2% more, for as long as they hold silver".
//
// ProductId NULL means the rule applies to the partner's own base rate on whatever
// product is being paid — a flat slab boost, no targeting.
public class TierCommissionRule
{
    public int Id { get; set; }
    /// <summary>
    /// Applies only while the partner holds this Tier, so a demotion removes the boost.
    /// </summary>
    public PartnerTier Tier { get; set; }
    public short? ProductId { get; set; }
    /// <summary>
    /// With AddPoints, a Rate of 2 on a base of 10% gives 12%. A negative Rate lowers the base
    /// instead.
    /// </summary>
    public decimal Rate { get; set; }

    /// <summary>
    /// How Rate combines with the partner's base. Points adds a flat boost and may
    /// be negative; Multiplier boosts proportionally instead.
    /// </summary>
    public TierCommissionMode Mode { get; set; } = TierCommissionMode.AddPoints;

    public bool IsActive { get; set; } = true;

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[]? RowVer { get; set; }
}
