using System;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// The single help-desk case record, with the
/// parent-child lead model: every case keeps <see cref="CaseLevel"/>;
/// <see cref="TokenNumber"/> stays the customer's one reference. Kind-specific
/// KYC fields (business/PAN/GSTIN/sites/education/sales/assignee) live in
/// <see cref="ContextJson"/> via <see cref="Alnotra.Core.Common.Services.CaseContext"/>.
/// </summary>
public class CaseItem
{
    /// <summary>Denormalised kind snapshot (the kind record holds the truth).</summary>
    public string? ContextJson { get; set; }
    public Guid Id { get; set; }

    /// <summary>Display token, e.g. "TSM-DLEA-2026-00034" (<see cref="TokenNumbers"/>).</summary>
    public string TokenNumber { get; set; } = default!;

    /// <summary>
    /// There is no initializer, so an unset CaseType is the enum's zero value.
    /// </summary>
    public Alnotra.Core.Common.Enums.CaseType CaseType { get; set; }
    /// <summary>
    /// A new row is a plain case unless the level is set otherwise.
    /// </summary>
    public Alnotra.Core.Common.Enums.CaseLevel CaseLevel { get; set; } = Alnotra.Core.Common.Enums.CaseLevel.Case;
    public Alnotra.Core.Common.Enums.CasePriority Priority { get; set; } = Alnotra.Core.Common.Enums.CasePriority.Normal;
    public Alnotra.Core.Common.Enums.CaseStatus Status { get; set; } = Alnotra.Core.Common.Enums.CaseStatus.New;
    public Alnotra.Core.Common.Enums.CaseChannel Channel { get; set; } = Alnotra.Core.Common.Enums.CaseChannel.Portal;

    public short? ProductId { get; set; }
    public Guid? TenantId { get; set; }
    public Guid? OrganisationId { get; set; }
    public int? CategoryId { get; set; }

    public string Subject { get; set; } = default!;
    public string Description { get; set; } = default!;

    /// <summary>
    /// Defaults to Staff. Both raiser IDs are nullable; this field says which kind of raiser it
    /// was.
    /// </summary>
    public Alnotra.Core.Common.Enums.CaseRaisedBy RaisedByType { get; set; } = Alnotra.Core.Common.Enums.CaseRaisedBy.Staff;
    public Guid? RaisedByUserId { get; set; }
    public Guid? RaisedByCustomerId { get; set; }

    // Who the desk talks to: a 'me' for portal customers, a contact for staff/system/public.
    public string? ContactName { get; set; }
    public string? ContactPhone { get; set; }
    public string? ContactEmail { get; set; }
    public int? ContactCityId { get; set; }

    // Who the customer is — captured on every ticket for metrics.
    public string? BusinessName { get; set; }

    // Assignment.
    public int? AssignedTeamId { get; set; }
    public Guid? AssignedUserId { get; set; }
    public Guid? PartnerId { get; set; }

    // SLA (snapshot of the policy applied at creation).
    public int? SlaPolicyId { get; set; }
    /// <summary>
    /// Nullable like SlaPolicyId, so a case may carry no due times.
    /// </summary>
    public DateTime? FirstResponseDueUtc { get; set; }
    public DateTime? ResolutionDueUtc { get; set; }
    public DateTime? FirstRespondedAtUtc { get; set; }
    public DateTime? ResolvedAtUtc { get; set; }
    public DateTime? ClosedAtUtc { get; set; }
    public bool IsSlaBreached { get; set; }

    /// <summary>
    /// A byte counts 0 to 255. An increment past 255 wraps to 0 when unchecked and throws when
    /// checked.
    /// </summary>
    public byte ReopenCount { get; set; }

    // Rating (1–5, if enabled).
    public byte? Rating { get; set; }
    /// <summary>
    /// Rating above is a byte, so the type does not enforce the 1–5 range.
    /// </summary>
    public string? RatingComment { get; set; }

    // CRM pipeline fields (Lead only).
    public DateTime? NextFollowUpUtc { get; set; }
    public decimal? LeadValue { get; set; }
    public Alnotra.Core.Common.Enums.LeadLostReason? LostReason { get; set; }
    /// <summary>
    /// A separate column from OrganisationId, so recording a conversion leaves that link untouched.
    /// </summary>
    public Guid? ConvertedOrganisationId { get; set; }

    // Marketing attribution, captured at create.
    public string? UtmSource { get; set; }
    public string? UtmMedium { get; set; }
    public string? UtmCampaign { get; set; }
    public string? LandingPage { get; set; }
    public string? ProductOrderRef { get; set; }

    /// <summary>
    /// Free JSON text; the column does not fix a shape.
    /// </summary>
    public string? TagsJson { get; set; }
    public string? CustomFieldsJson { get; set; }

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    /// <summary>
    /// default! only silences the nullable warning; the array is null until something assigns it.
    /// </summary>
    public byte[] RowVer { get; set; } = default!;
    /// <summary>
    /// Deletion is a flag with a time and a user, so the row and anything pointing at it remain.
    /// </summary>
    public bool IsDeleted { get; set; }
    public DateTime? DeletedAtUtc { get; set; }
    public Guid? DeletedBy { get; set; }

    // ----- enquiry-form hardening -----

    /// <summary>Which lead kind this enquiry was, as captured at the DB (byte-stable).</summary>
    public byte? LeadKind { get; set; }

    /// <summary>
    /// The customer's own site/store/branch label. Distinct from
    /// <see cref="ContactCityId"/>, the location master is centrally owned and partners
    /// legitimately say things that are not in it.
    /// </summary>
    public string? SiteCode { get; set; }

    /// <summary>
    /// Timestamps rather than flags, so the time each channel was verified is kept.
    /// </summary>
    public DateTime? MobileVerifiedAtUtc { get; set; }
    public DateTime? EmailVerifiedAtUtc { get; set; }

    /// <summary>
    /// The consent wording text version the submitter clicked. Mirrors
    /// <see cref="SaleDeclaration.ConsentVersion"/>.
    /// </summary>
    public string? ConsentVersion { get; set; }

    /// <summary>
    /// Structured applicant identity established by the linked partner.
    /// Display name remains snapshot text in Contact*; this FK is the searchable
    /// identity and is distinct from the designation PartnerId.
    /// </summary>
    public Guid? ApplicantPartnerId { get; set; }

    /// <summary>
    /// Byte-stable lead-kind reference. v1 bytes remain interpret-latest.
    /// v2 is the immutable lead-kind identity; v3 adds portfolio/travel
    /// subkind identity. A null v2/v3 on a v2/v3-version lead is persisted as
    /// <c>lead.kind_code_missing</c>, never silently treated as v1.
    /// </summary>
    public string? LeadKindCode { get; set; }
}
