namespace Alnotra.Core.Data.Entities;

// ─────────────────────────── PartnerPortfolio ───────────────────────────
// Append-only history of organisation → partner assignments. The "current"
// partner for an organisation is the row with EndedAtUtc = NULL. Switching
// partners closes the current row (stamps EndedAtUtc) and inserts a new one.
//
// AgentUserId is nullable so the org can be CLAIMED (direct) without a
// specific agent ever being tied to it. In the UI, the "Change" action
// uses this table to record the switch, rather than just reading
// Users.ReferralCode directly — the commission resolver's per-event join
// needs to know WHEN each affiliation existed.

public class PartnerPortfolio
{
    public long Id { get; set; }
    public Guid PartnerId { get; set; }
    public Guid OrganisationId { get; set; }
    public Guid? AgentUserId { get; set; }
    public DateTime StartedAtUtc { get; set; }
    /// <summary>
    /// Keep at most one open row per organisation. Close the current row before inserting the next,
    /// or two partners read as current.
    /// </summary>
    public DateTime? EndedAtUtc { get; set; }
    public Guid? AssignedBy { get; set; }
    public string? Note { get; set; }
}
