namespace Alnotra.Core.Common.Validation;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Format checks shared by every front door. Keep them pure and dependency-free: they are
/// trust-boundary validation, so they have to fail closed and be cheap to test.
/// </summary>
public static partial class IndianFormats
{
    /// <summary>
    /// GSTIN state digits run 01 (J&amp;K) through 38 (Ladakh-new), then 97 (Other Territory) and finally
    /// 99 (Centre Jurisdiction).
    /// </summary>
    [GeneratedRegex("^[0-9]{2}[A-Z]{5}[0-9]{4}[A-Z][1-9A-Z]Z[0-9A-Z]$")]
    private static partial Regex GstinPattern();

    /// <summary>5 letters, 4 digits, 1 letter. The 4th letter encodes entity type; we do not constrain it.</summary>
    [GeneratedRegex("^[A-Z]{5}[0-9]{4}[A-Z]$")]
    private static partial Regex PanPattern();

    /// <summary>6 digits, first cannot be 0.</summary>
    [GeneratedRegex("^[1-9][0-9]{5}$")]
    private static partial Regex PinPattern();

    /// <summary>4 letters, a literal 0, then 6 alphanumerics.</summary>
    [GeneratedRegex("^[A-Z]{4}0[A-Z0-9]{6}$")]
    private static partial Regex IfscPattern();

    /// <summary>
    /// A character's index is its value: '0'-'9' are 0-9 and 'A'-'Z' are 10-35.
    /// </summary>
    private const string Base36 = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

    /// <summary>
    /// Normalise to a canonical +91XXXXXXXXXX form, or null when the input isn't a plausible
    /// Indian mobile. Accepts the usual inputs a human types: with or without +91, with or
    /// without a 0 trunk prefix, with spaces or dashes.
    /// </summary>
    public static string? NormaliseMobile(string? input)
    {
        if (string.IsNullOrWhiteSpace(input))
        {
            return null;
        }

        // Only ASCII digits are kept, so "+91 98765-43210" becomes "919876543210". Digits from
        // other scripts are dropped too.
        var digits = new string(input.Where(char.IsAsciiDigit).ToArray());

        // A leading + is the strongest signal the caller intends an international number; if what
        // follows isn't an Indian trunk we refuse rather than silently assuming India.
        var hadPlus = input.TrimStart().StartsWith('+');
        // Input like "+1 415..." is refused here instead of being read as a local number.
        if (hadPlus && !digits.StartsWith("91", StringComparison.Ordinal))
        {
            return null;
        }

        // Strip the country code and/or a leading trunk 0, leaving a 10-digit local number.
        if (digits.Length == 12 && digits.StartsWith("91", StringComparison.Ordinal))
        {
            // This also applies without a plus: "919876543210" becomes "9876543210".
            digits = digits[2..];
        }
        else if (digits.Length == 11 && digits[0] == '0')
        {
            // "09876543210" becomes "9876543210".
            digits = digits[1..];
        }

        // 10 digits, first digit 6-9. First digits below 6 are not valid mobiles.
        if (digits.Length != 10 || digits[0] < '6')
        {
            return null;
        }

        return "+91" + digits;
    }

    /// <summary>True when the input is (or normalises to) a valid Indian mobile.</summary>
    public static bool IsMobile(string? input) => NormaliseMobile(input) is not null;

    /// <summary>
    /// DPDP-aware mask: "+91 98•••• 3210". Keeps the country code, the first two
    /// digits and the last four.
    /// </summary>
    public static string MaskMobile(string e164)
    {
        // Anything not in the 13-character +91 form gets a fixed mask, so the input is never
        // echoed back.
        if (e164.Length != 13 || !e164.StartsWith("+91", StringComparison.Ordinal))
        {
            return "•••";
        }

        // "+919876543210" gives "+91 98•••• 3210", which keeps indexes 3-4 and 9-12.
        return $"+91 {e164[3..5]}•••• {e164[9..]}";
    }

    public static bool IsGstin(string? input)
    {
        if (input is null)
        {
            return false;
        }

        // Input is trimmed and upper-cased first, so lower-case input passes.
        var value = input.Trim().ToUpperInvariant();
        if (!GstinPattern().IsMatch(value))
        {
            return false;
        }

        // The pattern already guarantees two leading digits, so this parse cannot fail.
        var stateCode = int.Parse(value.AsSpan(0, 2), System.Globalization.CultureInfo.InvariantCulture);
        // "and" binds tighter than "or", so this reads "< 1 or (> 38 and not 97 and not 99)". That
        // rejects 00, 39-96 and 98.
        if (stateCode is < 1 or > 38 and not 97 and not 99)
        {
            return false;
        }

        // The 15th character must match the computed checksum.
        return GstinCheckChar(value) == value[14];
    }

    /// <summary>
    /// The 15th GSTIN character is a checksum: weight the first 14 characters alternately 1 and 2
    /// against the 36-symbol set, then complete the count to a multiple of 36 modulo 36.
    /// </summary>
    public static char GstinCheckChar(string gstin)
    {
        var sum = 0;
        for (var i = 0; i < 14; i++)
        {
            // Upper-casing lets lower-case input through. The gstin must have at least 14
            // characters.
            var code = Base36.IndexOf(char.ToUpperInvariant(gstin[i]));
            if (code < 0)
            {
                throw new ArgumentException("Invalid GSTIN character.", nameof(gstin));
            }

            var product = code * ((i % 2 == 0) ? 1 : 2);
            // This folds a doubled code over 35 back into range. 'Z' at an odd index gives 70,
            // then 1 + 34 = 35.
            sum += (product / 36) + (product % 36);
        }

        // The outer modulo maps a sum divisible by 36 to '0' instead of index 36, which is out of
        // range.
        return Base36[(36 - (sum % 36)) % 36];
    }

    /// <summary>The state code is the first two digits of a GSTIN and locates the issuing state.</summary>
    public static int GstinStateCode(string gstin) =>
        int.Parse(gstin.AsSpan(0, 2), System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>The embedded PAN is characters 3-12 of a GSTIN.</summary>
    public static string GstinPan(string gstin) => gstin.Substring(2, 10).ToUpperInvariant();

    /// <summary>
    /// PAN and IFSC are upper-cased before matching. PIN has no letters, so it is only trimmed.
    /// </summary>
    public static bool IsPan(string? input) =>
        input is not null && PanPattern().IsMatch(input.Trim().ToUpperInvariant());

    /// <summary>
    /// Only the ends are trimmed, so inner spaces as in "560 001" fail.
    /// </summary>
    public static bool IsPinCode(string? input) =>
        input is not null && PinPattern().IsMatch(input.Trim());

    public static bool IsIfsc(string? input) =>
        input is not null && IfscPattern().IsMatch(input.Trim().ToUpperInvariant());

    /// <summary>
    /// URL-safe slug used for partner microsites and public tenant links. Lower-case ASCII
    /// letters and digits separated by single hyphens, 3-40 chars total.
    /// Must not start or end with a hyphen, and must not be one of the reserved words the
    /// platform uses for its own routes.
    /// </summary>
    [GeneratedRegex("^[a-z0-9][a-z0-9-]{1,38}[a-z0-9]$")]
    private static partial Regex SlugPattern();

    /// <summary>
    /// Single source of truth for "can this string be used as a slug?" Callers should prefer
    /// this over the compiled regex method: it also rejects double hyphens and reserved words.
    /// </summary>
    public static bool IsSlug(string? input) =>
        input is not null
            && SlugPattern().IsMatch(input)
            && !input.Contains("--", StringComparison.Ordinal)
            && !ReservedSlugs.Contains(input);

    /// <summary>
    /// Normalise a display name into a candidate slug: lower-case, ASCII-only, hyphen-separated.
    /// Always returns a string (possibly empty) so callers can append a disambiguating suffix
    /// when the candidate collides with an existing partner. Does <b>not</b> check uniqueness
    /// against the data store.
    /// </summary>
    public static string ToSlug(string name)
    {
        var lower = name.Trim().ToLowerInvariant();
        var sb = new StringBuilder(lower.Length);
        var lastWasHyphen = false;

        foreach (var ch in lower)
        {
            if (char.IsAsciiLetterLower(ch) || char.IsAsciiDigit(ch))
            {
                sb.Append(ch);
                lastWasHyphen = false;
            }
            else if (!lastWasHyphen && sb.Length > 0)
            {
                sb.Append('-');
                lastWasHyphen = true;
            }
        }

        // This drops the trailing hyphen left by a name ending in punctuation, so "Acme!" becomes
        // "acme".
        var slug = sb.ToString().Trim('-');
        if (slug.Length > 40)
        {
            // Cutting at 40 can end on a hyphen, so the result is trimmed again. It can still be
            // under 3 characters or a reserved word and so fail IsSlug.
            slug = slug[..40].Trim('-');
        }
        return slug;
    }

    /// <summary>
    /// Slugs that would collide with the platform's own reserved paths. Matched case-insensitively.
    /// </summary>
    private static readonly HashSet<string> ReservedSlugs = new(StringComparer.OrdinalIgnoreCase)
    {
        "admin", "api", "www", "id", "app", "apps", "console", "partner", "partners",
        "help", "status", "mail", "support", "billing", "login", "signin", "signup",
        "alnotra", "static", "cdn", "assets", "test", "demo",
    };
}
