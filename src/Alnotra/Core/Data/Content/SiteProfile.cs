using System.Linq;
using Alnotra.Core.Common.Results;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Content;

/// <summary>The company details shown on a site's public pages: contact channels, address,
/// footer text and top-bar links.</summary>
public sealed record SiteProfile(
    string Email, string WhatsApp, string Phone, string Address,
    string FooterBlurb, string FooterNote, string LoginLabel,
    string HeaderButtonText, string HeaderButtonUrl)
{
    /// <summary>The wa.me chat link for a WhatsApp number (11 to 15 digits; a bare 10-digit
    /// number gets India's country code 91), else null.</summary>
    public static string? WhatsAppUrl(string? number)
    {
        // Only ASCII digits survive, so "+91 98765-43210" becomes "919876543210" (12 digits) and
        // null or empty input becomes "", which fails the length check below.
        var digits = new string((number ?? "").Where(char.IsAsciiDigit).ToArray());
        // A bare 10-digit number is taken as Indian: "9876543210" becomes "919876543210".
        if (digits.Length == 10)
            digits = "91" + digits;
        return digits.Length is >= 11 and <= 15 ? "https://wa.me/" + digits : null;
    }

    /// <summary>The tel: link for a phone number, reduced the same way as <see cref="WhatsAppUrl"/>;
    /// null when it doesn't reduce to 11 to 15 digits.</summary>
    public static string? PhoneLink(string? number)
    {
        // Same reduction as WhatsAppUrl, so Check's WhatsAppUrl test also decides whether a saved
        // phone yields a tel: link.
        var digits = new string((number ?? "").Where(char.IsAsciiDigit).ToArray());
        if (digits.Length == 10)
            digits = "91" + digits;
        return digits.Length is >= 11 and <= 15 ? "tel:+" + digits : null;
    }
}

/// <summary>The company details shown on a tenant site's public pages and printed on its
/// quotes/invoices: contact channels, address, footer text and top-bar links — editable in the
/// owner's admin portal (Settings). A site's own settings win; blanks fall back to the Alnotra
/// corporate entries → the built-in defaults.</summary>
public sealed class SiteSettingsService
{
    public const string Email = "site.email";
    public const string WhatsApp = "site.whatsapp";
    public const string Phone = "site.phone";
    public const string Address = "site.address";
    public const string FooterBlurb = "site.footer_blurb";
    public const string FooterNote = "site.footer_note";
    public const string LoginLabel = "site.login_label";
    public const string HeaderButtonText = "site.header_button_text";
    public const string HeaderButtonUrl = "site.header_button_url";
    /// <summary>The top-of-every-page announcement bar (optional, with an optional link and window).</summary>
    public const string AnnouncementText = "site.announcement_text";
    public const string AnnouncementLink = "site.announcement_link";
    public const string AnnouncementLinkText = "site.announcement_link_text";
    public const string AnnouncementStarts = "site.announcement_starts";
    public const string AnnouncementEnds = "site.announcement_ends";

    public const string DefaultLoginLabel = "Login";
    public const string DefaultFooterBlurb =
        "Custom software, websites, IT support and ready products for businesses and institutions in India. "
        + "One sign-in for every Alnotra product.";

    private readonly IOpsGateway _gw;

    public SiteSettingsService(IOpsGateway gw) => _gw = gw;

    /// <summary>The effective values — site (tenantId) → Alnotra corporate → built-in defaults.</summary>
    public Task<IReadOnlyDictionary<string, string>> ValuesAsync(int? siteId,
        CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyDictionary<string, string>>(
            "SiteSettingsService.ValuesAsync#siteId-ct", false, new object?[] { siteId }, ct);

    /// <summary>The effective values without a site.</summary>
    public Task<IReadOnlyDictionary<string, string>> ValuesAsync(CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyDictionary<string, string>>(
            "SiteSettingsService.ValuesAsync#ct", false, Array.Empty<object>(), ct);

    /// <summary>Parses a value entered as IST (yyyy-MM-ddTHH:mm, tolerating a space) to UTC; null when
    /// blank or unparseable. IST carries no DST, so the +05:30 offset is exact.</summary>
    public static DateTime? IstSetting(string? value)
    {
        // Null, blank or any other shape fails here and yields null. The date-only form parses as
        // midnight IST.
        if (!DateTime.TryParseExact(value, ["yyyy-MM-ddTHH:mm", "yyyy-MM-dd HH:mm", "yyyy-MM-dd"],
                System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out var ist))
            return null;
        // IST is UTC+5:30, so subtract 330 minutes: 09:00 IST becomes 03:30 UTC, and a date-only
        // midnight becomes 18:30 UTC the previous day.
        return DateTime.SpecifyKind(ist.AddMinutes(-330), DateTimeKind.Utc);
    }

    /// <summary>The announcement bar if one is set and its optional window covers now (both endpoints
    /// given as IST), else null.</summary>
    public static SiteAnnouncementBar? Bar(IReadOnlyDictionary<string, string> values,
        DateTime nowUtc)
    {
        // Whitespace-only values count as unset, and kept values are trimmed.
        static string? Get(string key, IReadOnlyDictionary<string, string> v)
            => v.TryGetValue(key, out var x) && !string.IsNullOrWhiteSpace(x) ? x.Trim() : null;
        var text = Get(AnnouncementText, values);
        if (text is null)
            return null;
        // The start is inclusive and the end exclusive. An endpoint that doesn't parse is ignored,
        // leaving that side of the window open.
        if (IstSetting(Get(AnnouncementStarts, values)) is { } from && from > nowUtc)
            return null;                                            // not started yet (optional)
        if (IstSetting(Get(AnnouncementEnds, values)) is { } to && to <= nowUtc)
            return null;                                            // expired (optional)
        var link = Get(AnnouncementLink, values);
        // Link words are only used with a link. A link without words gets "Read more".
        return new(text, link, link is not null ? Get(AnnouncementLinkText, values) ?? "Read more" : null);
    }

    /// <summary>The editable settings — key, label, maximum length and help text — in form order.</summary>
    public static readonly IReadOnlyList<(string Key, string Label, int Max, string Help)> Fields =
    [
        (Email, "Contact e-mail", 120, "Shown in the footer, the contact section and {email} links."),
        (WhatsApp, "WhatsApp number", 20, "10 digits (India) or with the country code; {whatsapp} links open a chat."),
        (Phone, "Phone", 20, "Optional; {phone} links call it (else the WhatsApp number)."),
        (Address, "Address", 200, "Shown in the footer and the contact section."),
        (FooterBlurb, "Footer text", 300, "The short line under the logo in the footer."),
        (FooterNote, "Footer base line", 80, "Right-hand words at the very bottom, e.g. \"Made in Jodhpur, India\"."),
        (LoginLabel, "Login link words", 30, "The top-bar link to the Alnotra sign-in screen (default \"Login\")."),
        (HeaderButtonText, "Top-bar button words", 30, "Default \"Start free trial\"; blank both to keep the default."),
        (HeaderButtonUrl, "Top-bar button link", 200, "Default /signup; a path on this site, an https:// address, #contact or {whatsapp}."),
        (AnnouncementText, "Announcement bar", 200, "A line shown above the top bar on every page (blank = no bar)."),
        (AnnouncementLink, "Announcement link", 200, "Optional: where the bar's link goes (a path on this site or an https:// address)."),
        (AnnouncementLinkText, "Announcement link words", 30, "Default \"Read more\"."),
        (AnnouncementStarts, "Announcement from (IST)", 16, "Optional: yyyy-MM-ddTHH:mm; blank = now."),
        (AnnouncementEnds, "Announcement until (IST)", 16, "Optional: yyyy-MM-ddTHH:mm; blank = until cleared.")];

    /// <summary>Save-time validation: lengths, e-mail and phone numbers, safe link values, and
    /// well-formed date-time endpoints (yyyy-MM-ddTHH:mm IST).</summary>
    public static Error? Check(IReadOnlyDictionary<string, string> values)
    {
        // Fields are checked in form order, and the first failure is returned, so only one error
        // is reported per save.
        foreach (var (key, label, max, _) in Fields)
        {
            // Keys not submitted are skipped, so a partial save validates only what it carries.
            if (!values.TryGetValue(key, out var raw))
                continue;
            // Length is measured after trimming, and a null value counts as empty.
            var v = raw?.Trim() ?? "";
            if (v.Length > max)
                return Error.Validation("site.setting_length", $"{label}: up to {max} characters.");
            // Blank is allowed for every field and skips the format checks below.
            if (v.Length == 0)
                continue;
            // The value is rejected if it lacks '@' or contains a space, '<' or '"'.
            if (key == Email && (!v.Contains('@') || v.Contains(' ') || v.Contains('<') || v.Contains('"')))
                return Error.Validation("site.setting_email", "Contact e-mail: an address such as mail@yourcompany.example.");
            // The phone passes the same 11-to-15-digit rule as WhatsApp, after the 10-digit India
            // expansion.
            if ((key == WhatsApp || key == Phone) && SiteProfile.WhatsAppUrl(v) is null)
                return Error.Validation("site.setting_phone", $"{label}: 10 digits, or the number with its country code.");
            if (key == HeaderButtonUrl && !SiteCmsService.SafeLink(v))
                return Error.Validation("site.setting_url", "Top-bar button link: a path on this site, an https:// address, #contact or {whatsapp}.");
            if (key == AnnouncementLink && !SiteCmsService.SafeLink(v))
                return Error.Validation("site.setting_url", "Announcement link: a path on this site or an https:// address.");
            // The maximum of 16 characters matches yyyy-MM-ddTHH:mm exactly, so only the
            // minute-precision or date-only forms fit.
            if ((key == AnnouncementStarts || key == AnnouncementEnds) && IstSetting(v) is null)
                return Error.Validation("site.setting_date", $"{label}: a date and time as yyyy-MM-ddTHH:mm.");
        }
        // The button's words and link go together: both or neither (only when both are submitted).
        var hasWords = values.TryGetValue(HeaderButtonText, out var bw);
        var hasUrl = values.TryGetValue(HeaderButtonUrl, out var bu);
        // Null means the key was not submitted. "" means it was submitted blank.
        string? wordsV = hasWords ? bw?.Trim() ?? "" : null, urlV = hasUrl ? bu?.Trim() ?? "" : null;
        // The two comparisons act as an exclusive-or: the check fails when exactly one of the
        // words and the link is non-blank.
        if (wordsV is not null && urlV is not null && wordsV.Length != 0 != (urlV.Length != 0))
            return Error.Validation("site.setting_button", "Give the top-bar button both its words and its link (or leave both blank for \"Start free trial\").");
        return null;
    }
}
