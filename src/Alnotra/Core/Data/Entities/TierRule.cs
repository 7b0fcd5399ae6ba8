using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Entities;

// One row = one bar a partner must clear for a tier. A ProductId NULL row is a
// portfolio total; a non-NULL one counts only that product's customers. WindowMonths is
// rolling — and it IS one of the five configurable bar metrics:
// which metrics a programme uses, their windows, thresholds and the mode are Admin-configured,
// not fixed. The bar identifies a rule as "a qualification bar"; Rate defines a tier's
// commission (TierCommissionRule) — which no longer describes what governs what (that is the
// per-tier AND/OR block, TierDefinition.QualMode).
// Evaluation is symmetric: all rules of a tier must pass to take it.
public class TierRule
{
    public int Id { get; set; }
    public PartnerTier Tier { get; set; }
    public short? ProductId { get; set; }                 // NULL = portfolio total
    public short WindowMonths { get; set; } = 12;         // Migration 12: cohorts range ≤12; movements use 1.
    /// <summary>
    /// All minimums on the row must pass together. A minimum of 0 cannot fail, so it puts no bar on
    /// that metric.
    /// </summary>
    public int MinActiveCustomers { get; set; }
    public int MinNewCustomers { get; set; }
    public decimal MinPaidRevenue { get; set; }
    /// <summary>
    /// An inactive row is no bar at all, so switching it off makes the tier easier to reach.
    /// </summary>
    public bool IsActive { get; set; } = true;

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[]? RowVer { get; set; }
}
