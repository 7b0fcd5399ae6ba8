using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Entities;

// ───────────────────────── CommissionPlan ─────────────────────────
// A named commission plan. ProductId NULL = a portfolio-wide plan; concrete
// rule rows live in CommissionRules.
//
// The DB-side chk_commissionplans_inline_setters is relaxed to match the other
// setter checks (see 20260514000005_PhaseA5_RelaxCheckConstraints) — the DB no
// longer enforces "plan-with-rate columns set ⇔ no rules", and the application
// is responsible. The CommissionPlanResolver treats the plan row as a last-resort
// fallback painted with the same shape as a single-product rule.

public class CommissionPlan
{
    public int Id { get; set; }
    public string Name { get; set; } = null!;
    public short? ProductId { get; set; }

    /// <summary>
    /// These plan-level columns are the resolver's fallback when no rule row matches the product.
    /// The DB no longer checks them against the rules, so the application has to keep them
    /// consistent.
    /// </summary>
    public CommissionType CommissionType { get; set; }
    public decimal Rate { get; set; }              // 0.0000–9999.9900
    public short? DurationMonths { get; set; }     // NULL = recurring, no end
    public bool IsActive { get; set; } = true;

    /// <summary>
    /// Has no effect without DurationMonths: with a null duration there is no point where a "then"
    /// rate begins.
    /// </summary>
    public decimal? ThenRate { get; set; }
    public short? ThenDurationMonths { get; set; }

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[]? RowVer { get; set; }
}
