using System;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// One configurable enquiry/contact form: a public marketing
/// form-under-builder that drops a lead into the case
/// queue. The form's <b>Code</b> is the key under which routing and reporting
/// group its submissions.
/// </summary>
public class EnquiryForm
{
    public int Id { get; set; }
    public short? ProductId { get; set; }
    public Guid? TenantId { get; set; }
    public string Code { get; set; } = default!;
    public string Name { get; set; } = default!;
    /// <summary>
    /// A new form files Enquiry cases unless set otherwise.
    /// </summary>
    public Alnotra.Core.Common.Enums.CaseType CaseType { get; set; } = Alnotra.Core.Common.Enums.CaseType.Enquiry;

    /// <summary>
    /// The "[]" default keeps the column valid JSON for a form with no fields.
    /// </summary>
    public string FieldsJson { get; set; } = "[]";         // FormFieldDef[]
    /// <summary>
    /// Empty by default, so no origins are listed.
    /// </summary>
    public string AllowedOriginsJson { get; set; } = "[]"; // origins permitted to embed this form
    /// <summary>
    /// Both checks are off until enabled on the form.
    /// </summary>
    public bool RequireCaptcha { get; set; }
    public bool RequireOtp { get; set; }
    /// <summary>
    /// Both optional: there is no auto-reply template and no default team unless set.
    /// </summary>
    public int? AutoReplyTemplateId { get; set; }
    public int? DefaultTeamId { get; set; }
    /// <summary>
    /// Required text; default! leaves it null until assigned.
    /// </summary>
    public string SuccessMessage { get; set; } = default!;
    public bool IsActive { get; set; } = true;
    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[] RowVer { get; set; } = default!;

    // ----- enquiry-form hardening -----

    /// <summary>The site this form serves, config-over-fork: one form serves N
    /// sites; the site differences are config rows such as this.</summary>
    public string? SiteCode { get; set; }

    /// <summary>Bitmask over the 6 kinds a form may declare support for.
    /// Independent of <see cref="DefaultKind"/>: a form offering partnership
    /// does not thereby make partnership the default.</summary>
    public byte? KindsMask { get; set; }

    /// <summary>Unknown/absent → v=1 recorded lead-kind payload with no v2/v3
    /// kind code, never silently stamped kind-specific.</summary>
    public string? DefaultKind { get; set; }

    /// <summary>Resolved server-side from the full hook URI, never a bare
    /// token-number.</summary>
    public string? NotifyJson { get; set; }

    /// <summary>Rendered by <see cref="ConsentWording"/> over a placeholder
    /// vocabulary; must include <c>{register_link}</c> and
    /// <c>{tnc_link}</c>.</summary>
    public string? ConsentText { get; set; }

    /// <summary>
    /// Change it whenever ConsentText changes, because CaseItem.ConsentVersion records which
    /// version a submitter clicked.
    /// </summary>
    public string? ConsentVersion { get; set; }

    /// <summary>0=Off 1=FricToken 2=ReCaptcha 3=Turnstile; 0 disables only an
    /// EXPLICITLY-set site-key-less computed layer, never a default.</summary>
    public byte? CaptchaMode { get; set; }

    /// <summary>
    /// A timestamp with a reason, so a pause records when it happened and why.
    /// </summary>
    public DateTime? OtpPausedAtUtc { get; set; }
    public string? OtpPausedReason { get; set; }

    /// <summary>Per-kind ordered field layouts: an object keyed by kind →
    /// <c>FormFieldDef</c>[]. The ONLY place a kind's own fields are declared
    /// per form (config-over-fork), the kind-agnostic
    /// <see cref="FieldsJson"/>/<see cref="FormSchemaCache"/> shape is untouched.</summary>
    public string? OwnKindsJson { get; set; }
}
