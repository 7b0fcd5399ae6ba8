using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Entities;

// The monthly snapshot is deliberately spartan, so the three places that want
// "when did this partner become Gold" would each walk it reconstructing the answer.
// This is the append-only history of every tier review decision, WITH the cached
// partner attributes in force at the time — a partner whose city was deleted still
// renders fully.
//
// Survives legacy-snapshot retirement. Append on transition; never updated.
public class TierChange
{
    /// <summary>
    /// Rows are never updated, so correcting a tier means appending another change.
    /// </summary>
    public long Id { get; set; }
    public Guid PartnerId { get; set; }
    public PartnerTier FromTier { get; set; }
    public PartnerTier ToTier { get; set; }

    /// <summary>
    /// False for an automatic evaluation result. A manual change is a decision in its
    /// own right — it carries the who and the why, and a tier review will not revisit it.
    /// </summary>
    public bool IsManual { get; set; }
    /// <summary>
    /// Expected on manual changes, which carry the why; ChangedBy below carries the who.
    /// </summary>
    public string? Reason { get; set; }

    /// <summary>
    /// The captured PartnerEligibilityMetrics as JSON — whichever metric shape is in
    /// force at the time.
    /// </summary>
    public string? MetricsJson { get; set; }

    public DateTime ChangedAtUtc { get; set; }
    public Guid? ChangedBy { get; set; }
}
