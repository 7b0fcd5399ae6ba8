/*
 * Holds the operator-set service settings as string keys, each with a default and a description in
 * Defaults, and the rules for reading and checking their values. LoadAsync fetches the current
 * key-to-value map through OpsGateway.Current. Callers then read numbers with Int, which falls
 * back to the key's default when a value is missing or invalid. Check validates an
 * operator-entered value: keys listed in Texts get per-key text rules, and every other key must be
 * a whole number. NoticeLanguages is the list of codes the privacy-language rule accepts.
 */
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops;

/// <summary>Keys, defaults and checks of the operator-set service settings.</summary>
public static class ServiceOpsSettings
{
    /// <summary>
    /// Each constant is the key looked up both in Defaults and in the loaded value map. Int needs a
    /// Defaults entry for its key whenever the stored value is missing or invalid.
    /// </summary>
    public const string AuditVerifyHours = "audit.verify_hours";
    public const string AuditAnchorTarget = "audit.anchor_target";
    public const string CapacityCeiling = "ops.capacity.workspace_ceiling";
    public const string HeartbeatStaleFactor = "ops.heartbeat.stale_factor";
    public const string ApiErrorMinRequests = "ops.api_errors.min_requests";
    public const string ApiErrorWarningPercent = "ops.api_errors.warning_percent";
    public const string ApiErrorCriticalPercent = "ops.api_errors.critical_percent";
    public const string ApiErrorWindowMinutes = "ops.api_errors.window_minutes";
    /// <summary>
    /// These three keys and AuditAnchorTarget are the only entries in Texts, so they are the only
    /// keys Check treats as text; every other key here is checked as a number.
    /// </summary>
    public const string PrivacyNoticeVersion = "privacy.notice_version";
    public const string PrivacyNoticeEffective = "privacy.notice_effective";
    public const string PrivacyNoticeLanguages = "privacy.notice_languages";

    /// <summary>Default value and one-line description per known setting.</summary>
    public static readonly IReadOnlyDictionary<string, (string Default, string Description)> Defaults =
        new Dictionary<string, (string, string)>
        {
            // Defaults are kept as strings, like stored values. Every numeric default must parse
            // as an int, because Int reads it with int.Parse as its fallback and would throw
            // otherwise. The anchor default "-" is the same value Check accepts to mean no target.
            [AuditVerifyHours] = ("6", "Hours between the worker's checks of new audit rows (the whole chain is walked on Sundays)."),
            [AuditAnchorTarget] = ("-", "Where verified audit checkpoints are copied off the server: a folder or UNC path, or an https:// address (- = not copied)."),
            [CapacityCeiling] = ("1000", "Live workspaces the platform is sized for; capacity.workspaces_vs_limit is the share used (%)."),
            [HeartbeatStaleFactor] = ("2", "A job is stale when it has not reported for this many of its own intervals."),
            [ApiErrorMinRequests] = ("50", "A workspace's product API error rate is judged only with at least this many requests in the window."),
            [ApiErrorWarningPercent] = ("5", "Product API error rate (5xx, %) of a workspace that counts as a warning."),
            [ApiErrorCriticalPercent] = ("20", "Product API error rate (5xx, %) of a workspace that counts as critical."),
            [ApiErrorWindowMinutes] = ("15", "Minutes of closed 5-minute traffic windows the error rate is measured over."),
            [PrivacyNoticeVersion] = ("2026.08", "Version of the Alnotra privacy notice people accept at sign-up."),
            [PrivacyNoticeEffective] = ("2026-08-01", "Date the current privacy notice took effect (yyyy-MM-dd)."),
            [PrivacyNoticeLanguages] = ("en,hi", "Languages the privacy notice is published in (comma-separated language codes)."),
        };

    /// <summary>All current settings values, loaded through the ops gateway.</summary>
    public static Task<IReadOnlyDictionary<string, string>> LoadAsync(object db,
        CancellationToken ct = default)
        => OpsGateway.Current.CallAsync<IReadOnlyDictionary<string, string>>(
            "ServiceOpsSettings.LoadAsync", false, Array.Empty<object>(), ct);

    /// <summary>Integer reading of a value, falling back to the default when invalid.</summary>
    public static int Int(IReadOnlyDictionary<string, string> values, string key)
        => Int(values.GetValueOrDefault(key), key);

    /// <summary>
    /// Only a non-negative integer in the invariant culture is accepted, and NumberStyles.Integer
    /// allows surrounding spaces and a sign. So " 7 " gives 7, while null, "abc", "1.5", "-3" or an
    /// int-overflowing value for the stale factor all give its default of 2. The fallback reads
    /// Defaults[key], so a key with no entry there throws KeyNotFoundException when its value is
    /// bad.
    /// </summary>
    private static int Int(string? v, string key)
        => int.TryParse(v, System.Globalization.NumberStyles.Integer,
                System.Globalization.CultureInfo.InvariantCulture, out var n) && n >= 0
            ? n
            : int.Parse(Defaults[key].Default, System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// Validation of an operator-entered value; null when valid, otherwise what is
    /// wrong with it. Numbers are non-negative; the anchor target and the privacy
    /// notice fields are free text with their own rules.
    /// </summary>
    public static string? Check(string key, string value)
    {
        // Any key outside Texts, including an unknown one, takes this numeric path and returns
        // here, so the 400-character cap below never applies to it. The range is 0 to 100000
        // inclusive: "100000" passes, while "100001", "-1" and "2.5" fail.
        if (!Texts.Contains(key))
            return int.TryParse(value, System.Globalization.NumberStyles.Integer,
                       System.Globalization.CultureInfo.InvariantCulture, out var n) && n is >= 0 and <= 100000
                ? null
                : "a whole number from 0 to 100000";
        // Each text key gets its own rule, and the ?? applies the 400-character cap only when that
        // rule returns null. The anchor accepts "-" or what IsAnchorTarget allows: an absolute
        // https URI, a path starting with two backslashes, or a rooted path without "://". The
        // version needs 1 to 20 characters, and the date must be exactly yyyy-MM-dd, so a
        // single-digit month fails. Language codes are trimmed, empty entries are dropped, and
        // matching is case-sensitive: "en, hi" passes and "EN" fails. An empty value passes
        // because All over no codes is true.
        return key switch
        {
            AuditAnchorTarget => value == "-" || IsAnchorTarget(value)
                ? null
                : @"a folder or UNC path (C:\anchors, \\backup\alnotra), an https:// address, or - for none",
            PrivacyNoticeVersion => value.Length is > 0 and <= 20
                ? null
                : "a version of up to 20 characters (2026.08)",
            PrivacyNoticeEffective => DateOnly.TryParseExact(value, "yyyy-MM-dd",
                    System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.None, out _)
                ? null
                : "a date as yyyy-MM-dd",
            PrivacyNoticeLanguages => value.Split(',', StringSplitOptions.TrimEntries
                    | StringSplitOptions.RemoveEmptyEntries)
                .All(c => NoticeLanguages.Any(l => l.Code == c))
                ? null
                : "language codes from the list, comma-separated (en,hi)",
            _ => null,
        } ?? (value.Length > 400 ? "up to 400 characters" : null);
    }

    /// <summary>An anchor target: UNC share, absolute local folder, or https URL.</summary>
    public static bool IsAnchorTarget(string value)
        => (Uri.TryCreate(value, UriKind.Absolute, out var uri)
            && uri.Scheme == Uri.UriSchemeHttps)
           || value.StartsWith(@"\\", StringComparison.Ordinal)
           || (Path.IsPathRooted(value) && !value.Contains("://", StringComparison.Ordinal));

    /// <summary>Operator-entered text settings (anchor target, privacy notice fields).</summary>
    private static readonly HashSet<string> Texts =
    [
        AuditAnchorTarget, PrivacyNoticeVersion, PrivacyNoticeEffective, PrivacyNoticeLanguages,
    ];

    /// <summary>English and the 22 scheduled languages of India (ISO 639-1 / common codes), for the notice.</summary>
    public static readonly IReadOnlyList<(string Code, string Name)> NoticeLanguages =
    [
        ("en", "English"), ("as", "Assamese"), ("bn", "Bengali"), ("brx", "Bodo"),
        ("doi", "Dogri"), ("gu", "Gujarati"), ("hi", "Hindi"), ("kn", "Kannada"),
        ("ks", "Kashmiri"), ("kok", "Konkani"), ("mai", "Maithili"), ("ml", "Malayalam"),
        ("mni", "Manipuri"), ("mr", "Marathi"), ("ne", "Nepali"), ("or", "Odia"),
        ("pa", "Punjabi"), ("sa", "Sanskrit"), ("sat", "Santali"), ("sd", "Sindhi"),
        ("ta", "Tamil"), ("te", "Telugu"), ("ur", "Urdu"),
    ];
}
