namespace Alnotra.Messaging.Entities;

/// <summary>
/// An explicit, auditable exception to the event blocking rule, with an owner and a
/// reason.
///
/// <para/>A NARROWING of the blocking rule, never a broadening: only events a tenant
/// explicitly nominates via an active row here are exempt — a tenant that never touches
/// this surface behaves exactly as before, every event blocked.
///
/// <para/>Full history, never a delete — deactivating a row and recreating it later is a
/// normal expected operation.
/// </summary>
public class BlockExemptEvent
{
    public int BlockExemptEventId { get; set; }

    /// <summary>Null for a platform-wide exemption.</summary>
    public Guid? TenantId { get; set; }

    public string EventCode { get; set; } = null!;

    /// <summary>Documents WHY this specific event is exempt.</summary>
    public string Reason { get; set; } = null!;

    /// <summary>Audit only.</summary>
    public Guid? CreatedByUserId { get; set; }

    /// <summary>
    /// Switched off instead of deleted. Re-exempting later adds a new row, so several rows can
    /// share one TenantId and EventCode.
    /// </summary>
    public bool IsActive { get; set; } = true;

    public DateTime CreatedAt { get; set; }
}
