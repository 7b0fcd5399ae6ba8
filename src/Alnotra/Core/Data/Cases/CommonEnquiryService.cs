using System.Text.Encodings.Web;
using System.Text.Json;
using Alnotra.Core.Common.Forms;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Cases;

/// <summary>The shared contact/enquiry backend: the contact &amp; enquiry form
/// configuration helpers, and the gateway calls for the form-funnel
/// analytics, form readiness, pause/resume and settings saves.</summary>
public sealed class CommonEnquiryService(IOpsGateway gw)
{
    // One canonical JSON policy for the code-stored forms configuration
    // (own-kinds, notify) — case-insensitive, Web escaping, defined once.
    private static readonly JsonSerializerOptions Json =
        new(JsonSerializerDefaults.Web) { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    // Notification-template codes the send pipeline keys on, the channel
    // tunables, and the forms.* settings keys.
    public const string OtpTemplate = "ContactVerifyOtp";
    public const string AckTemplate = "EnquiryAck";
    public const string NotifyTemplate = "EnquiryNotifyTeam";
    /// <summary>
    /// These are public constants, so their values are copied into any assembly that uses them at
    /// compile time; after changing one, those callers must be rebuilt.
    /// </summary>
    public const int MobileCodeMinutes = 5, EmailCodeMinutes = 10, ProofMinutes = 30, SessionHours = 2;
    public const int MaxSendsPerSession = 8, MaxSendsPerValue15Min = 3, MaxSendsPerValueHour = 5;
    public const int MaxSendsPerIpHour = 10, MaxEnquiriesPerIpHour = 5, MaxEnquiriesPerMobileDay = 3;
    public const string OtpAlarmSetting = "forms.otp_alarm_per_hour";
    public const string OtpPauseSetting = "forms.otp_pause_per_hour";
    public const string TurnstileSiteKeySetting = "forms.turnstile_site_key";

    // ── Gateway surface: these operations are served through the ops gateway.
    private readonly IOpsGateway _gw = gw;
    /// <summary>
    /// The arguments travel as a positional array, so their order must match the operation named by
    /// the string. The flag is true on the pause, resume and save calls and false on the funnel and
    /// readiness reads.
    /// </summary>
    public Task<IReadOnlyList<FormFunnel>> FunnelAsync(DateTime fromUtc, DateTime toUtc, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<FormFunnel>>("CommonEnquiryService.FunnelAsync", false, [fromUtc, toUtc], ct);
    public Task<Result> PauseAsync(int formId, string? reason, Guid? by, CancellationToken ct = default)
        => _gw.CallAsync<Result>("CommonEnquiryService.PauseAsync", true, [formId, reason], ct);
    public Task<FormReadiness> ReadinessAsync(EnquiryForm form, CancellationToken ct = default)
        => _gw.CallAsync<FormReadiness>("CommonEnquiryService.ReadinessAsync", false, [form], ct);
    public Task<Result> ResumeAsync(int formId, Guid? by, CancellationToken ct = default)
        => _gw.CallAsync<Result>("CommonEnquiryService.ResumeAsync", true, [formId], ct);
    public Task<Result<EnquiryForm>> SaveOwnKindsAsync(int formId, IReadOnlyList<OwnKind> kinds, CancellationToken ct = default)
        => _gw.CallAsync<Result<EnquiryForm>>("CommonEnquiryService.SaveOwnKindsAsync", true, [formId, kinds], ct);
    public Task<Result<EnquiryForm>> SaveSettingsAsync(int id, string siteCode, IReadOnlyCollection<string> kinds,
        string defaultKind, IReadOnlyDictionary<string, string> notify, string consentText, byte captchaMode,
        CancellationToken ct = default)
        => _gw.CallAsync<Result<EnquiryForm>>("CommonEnquiryService.SaveSettingsAsync", true,
            [id, siteCode, kinds, defaultKind, notify, consentText, captchaMode], ct);

    /// <summary>
    /// This returns the kind codes the form offers, in display order.
    /// </summary>
    public static IReadOnlyList<string> Kinds(EnquiryForm f)
    {
        // Built-ins first (mask order), then the active own-kinds slotted
        // after each one's After anchor. NEVER empty: a never-saved form must
        // still offer 'customer'.
        var list = EnquiryKinds.FromMask((int)(f.KindsMask ?? 0)).ToList();
        foreach (var o in OwnKinds(f).Where(o => o.Active))
        {
            // An anchor is looked up in the list as built so far, so it can name a built-in or an
            // own-kind placed earlier in the stored order. An anchor that appears only later, is
            // inactive or is unknown appends the code at the end. Example: [a, b] with X after
            // "a", then Y after "X", gives [a, X, Y, b].
            var i = o.After is null ? -1 : list.IndexOf(o.After);
            if (i < 0) list.Add(o.Code);
            else list.Insert(i + 1, o.Code);
        }
        // An empty mask with no active own-kinds falls back to this single default.
        return list.Count > 0 ? list : ["customer"];
    }

    /// <summary>The form's OWN kinds: empty when none are configured or the
    /// stored JSON does not parse. Entries whose code is not a valid own-kind
    /// code are dropped at read.</summary>
    public static IReadOnlyList<OwnKind> OwnKinds(EnquiryForm f)
    {
        if (string.IsNullOrWhiteSpace(f.OwnKindsJson)) return [];
        try
        {
            // A stored JSON literal null yields an empty list. Only JsonException is swallowed;
            // other exceptions still reach the caller.
            return (JsonSerializer.Deserialize<List<OwnKind>>(f.OwnKindsJson, Json) ?? [])
                .Where(o => EnquiryKinds.IsOwnCode(o.Code)).ToList();
        }
        catch (JsonException) { return []; }
    }
    /// <summary>The resolved own-kind definition for one submitted kind code:
    /// the OwnKind entry when the form configured it and it is active, else
    /// null (a built-in code or a code the form never configured).</summary>
    public static OwnKind? OwnKindOf(EnquiryForm f, string? kind)
        => OwnKinds(f).FirstOrDefault(o => o.Active && o.Code == kind);
    /// <summary>
    /// This returns the form's notify map as stored, or an empty map when it is blank or does not
    /// parse.
    /// </summary>
    public static IReadOnlyDictionary<string, string> Notify(EnquiryForm f)
    {
        if (string.IsNullOrWhiteSpace(f.NotifyJson)) return new Dictionary<string, string>();
        try
        {
            // A stored JSON literal null yields an empty map. Every call returns a fresh
            // dictionary, so a caller changing it does not touch the form.
            return JsonSerializer.Deserialize<Dictionary<string, string>>(f.NotifyJson, Json)
                   ?? new Dictionary<string, string>();
        }
        catch (JsonException)
        {
            return new Dictionary<string, string>();
        }
    }

    /// <summary>The lower-cased hosts of the form's allowed origins ("https://x/path" → "x");
    /// the "*" wildcard and entries that are not absolute URIs are skipped.</summary>
    public static IReadOnlyList<string> SiteAddresses(EnquiryForm f)
        => EnquiryFormService.Origins(f).Where(o => o != "*").Select(o =>
             Uri.TryCreate(o, UriKind.Absolute, out var u) ? u.Host.ToLowerInvariant() : null)
           .OfType<string>().Distinct().ToList();

    /// <summary>PDF / JPEG / PNG / WEBP magic — sniffed before any upload is
    /// stored; the brochure MIME alone is spoofable.</summary>
    public static bool IsBrochure(byte[] b)
        => (b.Length > 4 && b[0] == '%' && b[1] == 'P' && b[2] == 'D' && b[3] == 'F') ||
           (b.Length > 3 && b[0] == 0xFF && b[1] == 0xD8 && b[2] == 0xFF) ||
           (b.Length > 8 && b[0] == 0x89 && b[1] == 0x50 && b[2] == 0x4E && b[3] == 0x47) ||
           (b.Length > 12 && b[0] == 'R' && b[1] == 'I' && b[2] == 'F' && b[3] == 'F' &&
            b[8] == 'W' && b[9] == 'E' && b[10] == 'B' && b[11] == 'P');

    public static string MaskEmail(string email)
    {
        var at = email.IndexOf('@', StringComparison.Ordinal);
        return at > 0
            ? $"{email[0]}•••{email[at..]}"
            : "•••";
    }
}

/// <summary>One form's funnel counts over a period.</summary>
public sealed record FormFunnel(string FormCode, int CodesSent, int Verified, int Enquiries, int Refused);

/// <summary>Which of a form's prerequisites are in place, and whether it is paused.</summary>
public sealed record FormReadiness(bool TurnstileKeys, bool SmsOtp, bool WhatsAppOtp, bool EmailOtp, bool Notify, bool Paused);

/// <summary>An En/Hi label pair.</summary>
public sealed record FormLabel(string En, string Hi);

/// <summary>One who-can-enquire-about vocabulary entry: code with its En/Hi
/// labels. After anchors the slot: null = after the built-ins; otherwise the
/// code the entry follows.</summary>
/// <param name="Active">The per-form deactivate flag: an inactive own-kind
/// stays in the configuration but is not offered. Defaults to active.</param>
public sealed record OwnKind(string Code, string En, string Hi, string? After = null, bool Active = true);

/// <summary>One built-in form field: its labels, its input type and whether
/// it is required.</summary>
public sealed record FormField(string Key, FormLabel Label, string Type, bool Required);
