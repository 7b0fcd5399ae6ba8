namespace Alnotra.Core.Data.Entities;

// Widening decoupled from cleanup. The record half of the Limit
// INTERPRETATION primitive: a held tenant keeps its data and ceases writing
// past the cap, so upgrading can never delete anything — the delete-first trap
// that blocked widening is unreachable, not avoided. NULL UntilUtc is a
// LIFETIME hold (the earlier downgrade shape, no expiry job); a set UntilUtc
// is a TRIAL hold (distinct HoldCode, e.g. trial_hold, its own accounting with
// no orphans — schema Migration 4).
public class CapabilityHold
{
    /// <summary>
    /// A hold stops writes past the cap but deletes no data, so lifting it has nothing to restore.
    /// </summary>
    public Guid Id { get; set; }
    public Guid TenantId { get; set; }

    /// <summary>
    /// The existing file_limited value is the downgrade hold; new codes ship
    /// with their consumers (trial_hold with the trial slice).
    /// </summary>
    public string HoldCode { get; set; } = null!;

    /// <summary>Free-form breadcrumb — the downgrade hold carries the target Plan.Code.</summary>
    public string? Reason { get; set; }

    public DateTime HeldAtUtc { get; set; }
    public Guid? HeldBy { get; set; }

    /// <summary>
    /// NULL = until removed (downgrade hold); set = a trial hold lifted by the
    /// expiry sweep on conversion or lapse, like GraceDays does for modules.
    /// </summary>
    public DateTime? UntilUtc { get; set; }

    /// <summary>
    /// Null while the hold is in force. A passed UntilUtc does not lift the hold until the sweep
    /// stamps this column.
    /// </summary>
    public DateTime? ReleasedAtUtc { get; set; }
    public Guid? ReleasedBy { get; set; }
    public string? ReleaseNote { get; set; }

    /// <summary>
    /// Set by ReleaseCapabilityHoldCommand when the release pass LIFTS the hold
    /// (over-cap check passed). The sweep audits only these: a failed attempt
    /// rolls back, so its upsert breadcrumbs would otherwise satisfy the
    /// sweep's repeat-miss guard and permanently fail a release that became
    /// NOT_ELIGIBLE once the tenant deleted below the cap.
    /// </summary>
    public bool AutoReleased { get; set; }
}
