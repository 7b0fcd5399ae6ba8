using System.Collections.Generic;

namespace Alnotra.Core.Common.Forms;

/// <summary>What the site gathered from the enquiry form: the kind, the field values,
/// the proofs, the session and hidden inputs, and the visit's tracking details.</summary>
public sealed record EnquirySubmission(
    string Kind,
    IReadOnlyDictionary<string, string> Fields,
    string MobileProof,
    string EmailProof,
    string Session,
    string Stamp,
    string Honeypot,
    string? Page = null,
    string? Referrer = null,
    string? UtmSource = null,
    string? UtmMedium = null,
    string? UtmCampaign = null,
    string? UtmTerm = null,
    string? UtmContent = null,
    string? Ref = null,
    string? LockedKind = null,
    FormFile? Brochure = null,
    string? Language = null);
