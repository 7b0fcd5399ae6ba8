namespace Alnotra.Core.Data.Entities;

// ───────────────────────── ReferralCode ─────────────────────────
// One row per organisation that shares a programme. PK is OrganisationId
// rather than a surrogate Id — an existing org either has a code or it doesn't
// (lazy mint on first share), so PK + uk_organisation guards are redundant. The
// uk_code UNIQUE ensures resolving an inbound URL ?ref=<code> is unambiguous.

public class ReferralCode
{
    public Guid OrganisationId { get; set; }
    /// <summary>
    /// Unique across all rows, so a newly minted code has to be checked, or retried, against the
    /// uk_code index.
    /// </summary>
    public string Code { get; set; } = null!;   // 6..16 char A-Z 0-9
    public DateTime CreatedAtUtc { get; set; }
    public bool IsActive { get; set; } = true;
}
