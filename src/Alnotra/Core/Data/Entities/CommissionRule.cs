using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Entities;

// ───────────────────────── CommissionRule ─────────────────────────
// One row per product within a plan (CommissionPlanResolver picks the row
// for the right ProductId). The plan-level CommissionType / Rate / Duration
// are denormalized cache columns for the simple "this plan is mostly recurring"
// case — they're kept in sync by SaveCommissionRuleCommand so the UI can show
// a single-line summary without joining the rule set.
//
// ThenRate* are reserved for the TIME_BOUND_RECURRING pattern (e.g. 15% for
// months 1–12, then 10% forever) and currently stay null in v1 — the
// presentation editor surfaces MONTHLY_PERCENTAGE only.

public class CommissionRule
{
    public int Id { get; set; }
    public int CommissionPlanId { get; set; }
    public short ProductId { get; set; }
    public CommissionType CommissionType { get; set; }
    public decimal Rate { get; set; }
    /// <summary>
    /// Means the same as CommissionPlan.DurationMonths: null keeps the rate running with no end.
    /// </summary>
    public short? DurationMonths { get; set; }
    public bool IsActive { get; set; } = true;

    /// <summary>
    /// Only meaningful when DurationMonths is set, because the "then" rate starts where that
    /// duration ends.
    /// </summary>
    public decimal? ThenRate { get; set; }
    public short? ThenDurationMonths { get; set; }

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[]? RowVer { get; set; }
}
