using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Entities;

// ───────────────────────── Partner ─────────────────────────
// A channel partner: agency / reseller / referral partner. The DB's partner_type
// reserves EMPLOYEE but the Core API stops at AGENCY/RESELLER/REFERRAL right now —
// the employee flow lands in a later phase, following the proposal.
//
// A Partner is an INTERNAL record, never an auth principal: it carries no login of
// its own and adds nothing to the token. The contact person is a normal Users row;
// Partners.ContactUserId points at it so the partner gets a named, mailable contact.
//
// CHECK (chk_partners_referral_code) — REFERRAL partners must have a ReferralCode,
// re-enforced at service level in CreatePartnerCommand.

public class Partner
{
    public Guid Id { get; set; }

    public string Code { get; set; } = null!;
    /// <summary>
    /// Only REFERRAL partners must carry this, per the CHECK. Code is the partner's own identifier
    /// and is separate from it.
    /// </summary>
    public string? ReferralCode { get; set; }
    public string Name { get; set; } = null!;
    public string? TradeName { get; set; }
    /// <summary>
    /// A BountyRule with a PartnerType matches only partners of that type, so changing the type
    /// changes which bounties the partner earns.
    /// </summary>
    public PartnerType PartnerType { get; set; }

    // Users.Id of the partner's contact person.
    public Guid ContactUserId { get; set; }

    public string? Gstin { get; set; }
    public string? Pan { get; set; }
    public string? Phone { get; set; }
    public string? Email { get; set; }
    public int? CityId { get; set; }

    // denormalized cache of the partner's active territory set — a JSON array of
    // city ids (or region ids, per TerritoryMode in the service). The PartnerTerritories
    // table is the source of truth; the service keeps this in sync on every change.
    public string? TerritoryJson { get; set; }

    public int CommissionPlanId { get; set; }
    /// <summary>
    /// New partners start on Basic. Each later review decision is appended as a TierChange row.
    /// </summary>
    public PartnerTier Tier { get; set; } = PartnerTier.Basic;

    // ─── Payout destination ───
    // Bank account number is AES-256-GCM encrypted at rest in production (deferred
    // to a presentation/infra wiring commit; v1 stores cleartext-on-bytes for
    // round-trip simplicity). Last4 cached so the UI can render "••••1234"
    // without decrypting on every list render. IFSC plaintext (public code).

    public byte[]? BankAccountEnc { get; set; }
    /// <summary>
    /// Refresh this whenever BankAccountEnc changes, or the masked display shows the previous
    /// account.
    /// </summary>
    public string? BankAccountLast4 { get; set; }
    public string? Ifsc { get; set; }
    public string? BankAccountName { get; set; }       // beneficiary name as on the account
    public DateTime? BankUpdatedAtUtc { get; set; }    // last bank change (drives the path-B lock)

    // ─── Quarterly tier review ───
    // Manual override flag — when set, the scheduled evaluator skips this partner.
    // An explicit promote / demote pins the partner to their chosen tier.

    public bool TierPinned { get; set; }
    public DateTime? TierReviewedAtUtc { get; set; }

    // ─── De-certification ───
    // Stamped when a tier review leaves the partner on Basic, and again on
    // each review while they remain there. Cleared the moment they earn a
    // tier again. "Since when Basic, and why" is what an operator acting on
    // the de-certified view needs — the last snapshot + tier history hold it.
    public DateTime? DecertifiedAtUtc { get; set; }
    /// <summary>
    /// Set and cleared together with DecertifiedAtUtc, so a reason never outlives the de-certified
    /// state it explains.
    /// </summary>
    public string? DecertifiedReason { get; set; }

    public Guid? AgreementFileId { get; set; }      // signed-agreement scan (FileRecords.Id)
    public DateOnly? JoinedOn { get; set; }

    // ─── Partner-portal workflow columns ───
    // Onboarding/operating status, the legal application between.
    // Default PENDING_APPROVAL is safe for both SelfServe (created through
    // SubmitPartnerPortalApplication) and AdminCreated (CreatePartnerCommand
    // — callers default to Active explicitly there).
    public PartnerStatus Status { get; set; } = PartnerStatus.PendingApproval;
    /// <summary>
    /// StatusReason, StatusChangedAtUtc and StatusChangedBy describe the latest Status change and
    /// belong to that same write.
    /// </summary>
    public string? StatusReason { get; set; }
    public DateTime? StatusChangedAtUtc { get; set; }
    public Guid? StatusChangedBy { get; set; }

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[]? RowVer { get; set; }

    // ─── soft delete — placed here so Dapper construction order is fine ───
    public bool IsDeleted { get; set; }
    /// <summary>
    /// A soft-deleted partner keeps its row, so PartnerId references in portfolio, attribution and
    /// tier history still resolve.
    /// </summary>
    public DateTime? DeletedAtUtc { get; set; }
    public Guid? DeletedBy { get; set; }
}
