using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Alnotra.Core.Common.Results;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Tenancy;

/// Time zone and language of a tenant, the tenant-level regional record.
///
/// Currency does not belong to the tenant. It is the buyer's, not the
/// supplier's: Indian buyers are invoiced in INR
/// (<see cref="CheckBilling"/> guards the pairing).
public sealed class TenantRegionalService
{
    public const string UpdatedEvent = "tenant.updated";
    private readonly IOpsGateway _gw;
    public TenantRegionalService(IOpsGateway gw) => _gw = gw;

    public Task<Result<(string TimeZone, string Locale)>> SetAsync(
        Guid tenantId, string timeZone, string locale, CancellationToken ct = default)
        => _gw.CallAsync<Result<(string, string)>>("TenantRegionalService.SetAsync", true,
            args: [tenantId, timeZone, locale], ct: ct);

    /// <summary>
    /// Checks shape only: a lower-case language of two or three letters, with an optional
    /// upper-case two-letter region. "en" and "en-IN" pass; "en-in" and "en_IN" fail. The culture
    /// lookup decides whether the tag exists.
    /// </summary>
    private static readonly Regex LocalePattern =
        new(@"^[a-z]{2,3}(-[A-Z]{2})?$", RegexOptions.Compiled);

    /// A known time zone id.
    public static bool IsTimeZone(string id)
        => !string.IsNullOrWhiteSpace(id) && id.Length <= 50
            && TimeZoneInfo.TryFindSystemTimeZoneById(id.Trim(), out _);

    /// A language-region tag the runtime's culture registry knows; an
    /// unknown value is rejected rather than silently clamped.
    public static bool IsLocale(string code)
    {
        // The 10-character cap applies to the untrimmed string, so surrounding spaces count toward
        // it. The pattern is matched on the trimmed value.
        if (string.IsNullOrWhiteSpace(code) || code.Length > 10
            || !LocalePattern.IsMatch(code.Trim())) return false;
        // predefinedOnly: true refuses tags the runtime would otherwise make up as custom
        // cultures. An unknown tag throws rather than returning null.
        try { return CultureInfo.GetCultureInfo(code.Trim(), predefinedOnly: true) is not null; }
        catch (CultureNotFoundException) { return false; }
    }

    /// A plausible pairing of billing currency and buyer country, or an
    /// explanation of why not. India's buyers are invoiced in INR.
    public static string? CheckBilling(string? country, string? currency)
    {
        // A null country or currency defaults to India and INR. So (null, null) passes, while
        // (null, "USD") fails the India rule.
        var c = (country ?? "IN").Trim().ToUpperInvariant();
        var m = (currency ?? "INR").Trim().ToUpperInvariant();
        // Only ASCII A–Z are accepted after upper-casing, so digits and accented letters fail.
        if (c.Length != 2 || !c.All(x => x is >= 'A' and <= 'Z'))
            return "Enter the two-letter country code (IN, AE, GB, US…).";
        if (m.Length != 3 || !m.All(x => x is >= 'A' and <= 'Z'))
            return "Enter a three-letter currency code (INR, USD…).";
        // This is the only pairing rule. Any other well-formed country accepts any well-formed
        // currency, even one not in Currencies; ("AE", "GBP") passes.
        if (c == "IN" && m != "INR")
            return "Buyers in India are invoiced in INR.";
        // Null means the pair is accepted; any string returned is the reason for rejection.
        return null;
    }

    /// The buyer country a currency belongs to; India when unknown.
    public static string CountryFor(string? currency)
        => Currencies.FirstOrDefault(c =>
            c.Code == (currency ?? "").Trim().ToUpperInvariant()).Country ?? "IN";

    /// Time zones the platform supports, as (IANA id, label) pairs.
    public static readonly IReadOnlyList<(string Id, string Label)> TimeZones = new[]
    {
        ("Asia/Kolkata", "India (IST, UTC+5:30)"),
        ("Asia/Dubai", "UAE (GST, UTC+4)"),
        ("Asia/Riyadh", "Saudi Arabia (UTC+3)"),
        ("Asia/Kathmandu", "Nepal (UTC+5:45)"),
        ("Asia/Dhaka", "Bangladesh (UTC+6)"),
        ("Asia/Colombo", "Sri Lanka (UTC+5:30)"),
        ("Asia/Singapore", "Singapore (UTC+8)"),
        ("Europe/London", "United Kingdom"),
        ("Europe/Berlin", "Central Europe"),
        ("America/New_York", "US Eastern"),
        ("America/Chicago", "US Central"),
        ("America/Los_Angeles", "US Pacific"),
        ("Australia/Sydney", "Australia Eastern"),
        ("Africa/Nairobi", "East Africa (UTC+3)"),
    };

    /// Language-and-region pairs on offer. A tag, not an opaque
    /// code — the runtime localises dates and numbers with it.
    public static readonly IReadOnlyList<(string Id, string Label)> Locales = new[]
    {
        ("en-IN", "English (India)"),
        ("hi-IN", "Hindi (India)"),
        ("mr-IN", "Marathi (India)"),
        ("gu-IN", "Gujarati (India)"),
        ("ta-IN", "Tamil (India)"),
        ("te-IN", "Telugu (India)"),
        ("kn-IN", "Kannada (India)"),
        ("bn-IN", "Bengali (India)"),
        ("en-AE", "English (UAE)"),
        ("ar-AE", "Arabic (UAE)"),
        ("en-GB", "English (UK)"),
        ("en-US", "English (US)"),
        ("en-SG", "English (Singapore)"),
    };

    /// Currencies invoices can be drawn in, each with the buyer country
    /// it stands for. INR's country is India: Indian buyers are invoiced in INR.
    public static readonly IReadOnlyList<(string Code, string Country, string Label)> Currencies = new[]
    {
        ("INR", "IN", "Indian rupee (India)"),
        ("USD", "US", "US dollar"),
        ("AED", "AE", "UAE dirham"),
        ("GBP", "GB", "Pound sterling"),
    };
}
