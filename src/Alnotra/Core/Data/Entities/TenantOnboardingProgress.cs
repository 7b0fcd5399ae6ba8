using System;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// Per-tenant, per-step completion record. Completion is recorded once and
/// never recomputed - if a tenant later deletes their last customer, an
/// already-completed step stays complete.
/// </summary>
public class TenantOnboardingProgress
{
    /// <summary>
    /// TenantId and StepId together identify the row; there is no Id.
    /// </summary>
    public Guid TenantId { get; set; }
    public int StepId { get; set; }

    /// <summary>
    /// Null until the step is completed.
    /// </summary>
    public DateTime? CompletedAtUtc { get; set; }
    public Guid? CompletedBy { get; set; }

    /// <summary>
    /// Measurable value toward a FIRST_TIME step's target
    /// (ETA-NTH-CUSTOMER n/5). Distinct progress data from the completion
    /// record above, which remains completed-once-at/by exactly-once.
    /// </summary>
    public int? Current { get; set; }

    /// <summary>
    /// A Current of 3 against a Target of 5 reads as 3/5, or 60%.
    /// </summary>
    public int? Target { get; set; }

    /// <summary>Every Current/Target write is conditional, a partner's
    /// own-data refresh never regresses a registry-pushed progress value.</summary>
    public DateTime? UpdatedAtUtc { get; set; }
}
