using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Alnotra.Core.Common.Validation;

namespace Alnotra.Core.Common.Forms;

public static partial class EnquiryRules
{
    // --- the guiding principle ---------------------------------------
    // Every rejection names ONE problem, in words people use about
    // their own life — never "invalid", never a bare code.
    // So the checks here give back null when a field is fine, and
    // otherwise the problem to show.
    //
    // One rule: never reject what someone typed for being
    // inconvenient. A mobile with a stray space or dash, a website
    // without "https://" — take it, and give it back in the proper
    // shape.

    // --- per-field problems ------------------------------------------

    public static readonly IReadOnlyDictionary<string, string> Messages = new Dictionary<string, string>(StringComparer.Ordinal)
    {
        ["kind"] = "Choose what your enquiry is about.",
        ["name"] = "Enter your name using letters only.",
        ["dial"] = "Choose a country code.",
        ["mobile"] = "Enter a 10-digit mobile number.",
        ["mobile.india"] = "Indian mobile numbers start with 6, 7, 8 or 9.",
        ["mobile.verify"] = "Please verify your mobile number with the OTP.",
        ["email"] = "Enter a valid e-mail address.",
        ["email.throwaway"] = "Please use your regular e-mail address.",
        ["email.verify"] = "Please verify your e-mail with the OTP.",
        ["email.verifyOrClear"] = "Please verify your e-mail with the OTP, or clear the field.",
        ["business"] = "Enter your business name.",
        ["state"] = "Choose your state.",
        ["city"] = "Choose your city.",
        ["cityOther"] = "Enter your city.",
        ["message.short"] = "Tell us a little more (at least 20 characters).",
        ["message.long"] = "Please keep it under 1,000 characters.",
        ["message.links"] = "Please include no more than 2 links.",
        ["consent"] = "Please tick to let us contact you.",
        ["captcha"] = "Please complete the check.",
        ["captcha.expired"] = "The check expired — please try again.",
        ["captcha.tick"] = "Tick \"Verify you are human\" just below to get your code.",
        ["product"] = "Choose what you're interested in.",
        ["businessType"] = "Choose your business type.",
        ["size"] = "Enter a number between 1 and {max}.",
        ["partnerType"] = "Choose how you'd like to partner.",
        ["sellProducts"] = "Choose at least one product.",
        ["territory"] = "Enter the cities or area you cover.",
        ["years"] = "Enter years between 0 and 60.",
        ["sellsToday"] = "Please keep it under 200 characters.",
        ["gstin"] = "Enter a valid 15-character GSTIN.",
        ["gstin.checksum"] = "This GSTIN doesn't check out — please re-check it.",
        ["gstin.state"] = "This GSTIN belongs to {gstState}, but you chose {state}.",
        ["offer"] = "Choose what you offer.",
        ["website"] = "Enter a valid website address.",
        ["brochure.type"] = "Upload a PDF, JPG, PNG or WebP.",
        ["brochure.size"] = "The file is larger than 5 MB.",
        ["brochure.refused"] = "This file couldn't be accepted.",
        ["subject"] = "Enter a short subject (at least 5 characters).",
        ["text.code"] = "Please remove the code from this field.",
        ["text.emoji"] = "Please remove emojis from this field.",
        ["text.words"] = "Please use words, not only numbers or symbols.",
        ["text.links"] = "Please don't include links here.",
        ["otp.sent"] = "We've sent a 6-digit code to {masked}.",
        ["otp.wrong"] = "That code isn't right. {n} tries left.",
        ["otp.expired"] = "This code has expired — tap Resend.",
        ["otp.locked"] = "Too many wrong codes — please request a new one.",
        ["otp.tooMany"] = "Too many codes requested. Please try again in {minutes} minutes.",
        ["otp.failed"] = "We couldn't send the code just now. Try WhatsApp, or message us on {number}.",
        ["otp.paused"] = "We can't send codes from this form just now. Please message us on {number}.",
        ["otp.verified"] = "Verified ✓",
        ["form.expired"] = "The form expired — please send it again.",
        ["form.tooMany"] = "Too many enquiries — please try again in an hour, or WhatsApp us on {number}.",
        ["form.down"] = "Couldn't send — please WhatsApp us on {number}.",
        ["form.check"] = "Please check the highlighted details.",
        ["form.already"] = "You have already sent us an enquiry about {product}, on {date}. Your enquiry number is {token}. Our team will contact you soon.",
    };

    /// <summary>
    /// Fills {name} placeholders in a wording from Messages. An unknown key falls back to the
    /// "check the highlighted details" wording instead of throwing. A placeholder with no matching
    /// value stays in the text as written, so Say("size") still shows "{max}".
    /// </summary>
    public static string Say(string key, params (string name, string value)[] values)
    {
        string text = Messages.TryGetValue(key, out string? wording) ? wording : Messages["form.check"];
        foreach ((string name, string value) in values)
            text = text.Replace("{" + name + "}", value, StringComparison.Ordinal);
        return text;
    }

    /// <summary>
    /// The one set of limits. Key = field name, value = cap.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, int> Limits = new Dictionary<string, int>(StringComparer.Ordinal)
    {
        ["name.min"] = 2,
        ["name.max"] = 100,
        ["mobile.length"] = 10,
        ["email.max"] = 254,
        ["business.min"] = 2,
        ["business.max"] = 150,
        ["cityOther.min"] = 2,
        ["cityOther.max"] = 60,
        ["message.min"] = 20,
        ["message.max"] = 1000,
        ["message.links"] = 2,
        ["size.max"] = 5_000,
        ["territory.min"] = 2,
        ["territory.max"] = 200,
        ["years.max"] = 60,
        ["sellsToday.max"] = 200,
        ["website.max"] = 200,
        ["subject.min"] = 5,
        ["subject.max"] = 120,
        ["brochure.maxBytes"] = 5 * 1024 * 1024,
        ["otp.length"] = 6,
        ["otp.resendSeconds"] = 30,
    };

    /// <summary>
    /// This is the display order. The values match PartnerType member names, but that enum numbers
    /// Reseller 1 and Referral 2, so a position in this list is not the enum value.
    /// </summary>
    public static readonly IReadOnlyList<FormOption> PartnerTypes =
    [
        new("referral", "Referral – I'll introduce customers"),
        new("reseller", "Reseller – I'll sell and support"),
        new("implementation", "Implementation – I'll set up and train"),
    ];

    public static readonly IReadOnlyList<FormOption> VendorOffers =
    [
        new("hardware", "Hardware – POS, printers, tablets"),
        new("software", "Software or integration"),
        new("services", "Installation, training or support services"),
        new("other", "Marketing or other"),
    ];

    public static readonly IReadOnlyList<FormOption> BestTimes =
    [
        new("morning", "Morning"),
        new("afternoon", "Afternoon"),
        new("evening", "Evening"),
    ];

    /// <summary>
    /// Returns the number in E.164 form, or null with errorKey set to the Messages key to show. An
    /// empty dial code means +91, and a missing "+" is added, so "91" and "+91" are the same. Only
    /// spaces and dashes are stripped; any other non-digit fails the 10-digit check.
    /// </summary>
    public static string? CheckMobile(string? dial, string? digits, out string? errorKey)
    {
        errorKey = null;
        string dialCode = string.IsNullOrWhiteSpace(dial) ? "+91" : dial.Trim();
        if (!dialCode.StartsWith('+'))
            dialCode = "+" + dialCode;

        if (!MobileNumber.Countries.Any(c => c.DialCode == dialCode))
        {
            errorKey = "dial";
            return null;
        }

        string number = (digits ?? "").Replace(" ", "", StringComparison.Ordinal).Replace("-", "", StringComparison.Ordinal);
        if (number.Length != Limits["mobile.length"] || !number.All(char.IsAsciiDigit))
        {
            errorKey = "mobile";
            return null;
        }

        // "9999999999" and its ilk are worth rejecting, but say it the
        // way everyone else does, rather than as tidiness.
        if (number.Distinct().Count() == 1 || "01234567890".Contains(number, StringComparison.Ordinal) || "98765432109".Contains(number, StringComparison.Ordinal))
        {
            // Catches one repeated digit and any 10-digit run taken from the ascending or
            // descending strings, including the wrap-around forms 1234567890 and 8765432109.
            errorKey = "mobile";
            return null;
        }

        // The India rule runs after the shape checks. So "12345" gets the general 10-digit
        // wording, while "5123456789" gets the 6-to-9 wording.
        if (dialCode == "+91" && number[0] < '6')
        {
            errorKey = "mobile.india";
            return null;
        }

        string? e164 = MobileNumber.ToE164(dialCode, number);
        // ToE164 can still refuse a number that passed everything above; the general mobile
        // wording is used then.
        if (e164 is null)
            errorKey = "mobile";
        return e164;
    }

    public static bool IsEmail(string? email)
    {
        // 254 is the same cap as Limits["email.max"]. Null and empty are simply not e-mails.
        if (email is null || email.Length is 0 or > 254)
            return false;
        return EmailPattern().IsMatch(email.ToLowerInvariant());
    }

    public static bool IsBlockedDomain(string email, IReadOnlyCollection<string> domains)
    {
        int at = email.LastIndexOf('@');
        if (at < 0)
            return false;
        string host = email[(at + 1)..];
        return domains.Any(d => host == d || host.EndsWith("." + d, StringComparison.Ordinal));
    }

    public static string? NormaliseWebsite(string text)
    {
        string web = text.Trim();
        if (web.Contains(' ', StringComparison.Ordinal))
            return null;

        // A bare "shop.example" is the same as "https://shop.example":
        // the scheme is a detail the form can supply, not something to
        // send them back for.
        if (!web.StartsWith("http://", StringComparison.OrdinalIgnoreCase) &&
            !web.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            web = "https://" + web;
        if (web.Length > Limits["website.max"])
            return null;
        if (!Uri.TryCreate(web, UriKind.Absolute, out Uri? uri) ||
            (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
            return null;
        // The host needs a dot, no dot at either end, and must be a DNS name. IP addresses and
        // single-label hosts such as "localhost" are refused.
        if (!uri.Host.Contains('.', StringComparison.Ordinal) || uri.Host.StartsWith('.') || uri.Host.EndsWith('.') || uri.HostNameType != UriHostNameType.Dns)
            return null;
        return uri.ToString();
    }

    /// <summary>
    /// Take whatever someone typed or pasted and make it fit the field:
    /// invisible characters (zero-width marks, direction overrides) are
    /// dropped, control codes and other whitespace (tabs, non-breaking
    /// spaces) become spaces, runs of spaces fold together, the ends are
    /// trimmed. Returns null if nothing is left. With
    /// <paramref name="multiline"/> the line breaks survive (runs of
    /// empty lines fold to one) and spaces are folded on each line.
    /// </summary>
    public static string? CleanText(string? text, bool multiline = false)
    {
        if (text is null)
            return null;

        var sb = new StringBuilder(text.Length);
        foreach (char ch in text)
        {
            // '\r' is always dropped, so CRLF and LF endings come out the same. Without multiline,
            // '\n' is a control character and becomes a space.
            if (ch == '\n' && multiline)
                sb.Append('\n');
            else if (ch != '\r')
            {
                // Control and whitespace are tested before IsInvisible. Each character is
                // therefore turned into a space, kept, or dropped, never more than one of these.
                if (char.IsControl(ch) || char.IsWhiteSpace(ch))
                    sb.Append(' ');
                else if (!IsInvisible(ch))
                    sb.Append(ch);
            }
        }
        string folded;
        if (multiline)
        {
            List<string> lines = sb.ToString().Split('\n').Select(l => Spaces().Replace(l, " ").Trim()).ToList();
            var kept = new List<string>();
            // A blank line is kept only right after a non-blank one. Leading blank lines go, a run
            // of them folds to one, and the final Trim removes a trailing one. Example: "a\n\n\n b
            // " gives "a\n\nb".
            foreach (string line in lines)
                if (line.Length > 0 || (kept.Count > 0 && kept[^1].Length > 0))
                    kept.Add(line);
            folded = string.Join('\n', kept).Trim();
        }
        else
        {
            folded = Spaces().Replace(sb.ToString(), " ").Trim();
        }
        // Whitespace-only input ends as null, the same as null input.
        return folded.Length == 0 ? null : folded;
    }

    public static bool CodeIn(string? text) =>
        text is not null && (text.Contains("<script", StringComparison.OrdinalIgnoreCase)
            || text.Contains("javascript:", StringComparison.OrdinalIgnoreCase)
            || text.Contains("data:", StringComparison.OrdinalIgnoreCase));

    public static bool IsPersonName(string? name)
    {
        // Length counts every character, spaces and dots included.
        if (name is null || name.Length < Limits["name.min"] || name.Length > Limits["name.max"])
            return false;
        if (!NameChars().IsMatch(name))
            return false;
        var letters = name.Where(char.IsLetter).Select(char.ToLowerInvariant).ToList();
        // Needs at least two letters that are not all the same letter, ignoring case. "Al" passes;
        // "Aa" and "A." fail.
        return letters.Count >= 2 && letters.Distinct().Count() > 1;
    }

    /// <summary>
    /// "on" is what a browser sends for a ticked checkbox with no value attribute. An unticked box
    /// sends nothing, so null reads as not ticked.
    /// </summary>
    public static bool IsTicked(string? v) =>
        v is not null && (v.Equals("true", StringComparison.OrdinalIgnoreCase) || v.Equals("on", StringComparison.OrdinalIgnoreCase) || v == "1");

    /// <summary>How many links the text holds.</summary>
    public static int Links(string text) => LinkPattern().Matches(text).Count;

    /// <summary>
    /// Check a 15-character GSTIN: shape, state, check character, and — when a
    /// state was chosen — that it belongs to that state.
    /// </summary>
    public static string? CheckGstin(string? raw, string? stateCode, IReadOnlyDictionary<string, string> states, Dictionary<string, string> errors)
    {
        string gstin = raw?.Trim().ToUpperInvariant() ?? "";
        // A blank GSTIN is not an error here; whether the field is required is decided elsewhere.
        if (gstin.Length is 0) return null;
        Match matched = GstinPattern().Match(gstin);
        int state = matched.Success ? int.Parse(matched.Groups[1].Value, CultureInfo.InvariantCulture) : -1;
        // Accepted state prefixes are 01–38 and 97. When the shape fails, -1 only keeps the
        // variable assigned.
        if (!matched.Success || state is < 1 or > 38 && state != 97)
        { errors["gstin"] = Messages["gstin"]; return null; }
        // Index 14 is the 15th and last character, the check character.
        if (IndianFormats.GstinCheckChar(gstin) != gstin[14])
        { errors["gstin"] = Messages["gstin.checksum"]; return null; }
        string expected = state.ToString("00", CultureInfo.InvariantCulture);
        // The chosen state is compared as a number, so "9" and "09" agree. A null or non-numeric
        // stateCode, or prefix 97, skips the comparison. For a mismatch, the names come from
        // states, falling back to the bare codes.
        if (state != 97 && stateCode is not null && stateCode != expected && int.TryParse(stateCode, NumberStyles.None, CultureInfo.InvariantCulture, out int chose) && chose != state)
        { errors["gstin"] = Say("gstin.state", ("gstState", states.GetValueOrDefault(expected) ?? expected), ("state", states.GetValueOrDefault(stateCode) ?? stateCode)); return null; }
        return gstin;
    }

    /// <summary>
    /// What is wrong with a free-text field, in this order — code, then
    /// emoji, then no words — or null if it's fine. With
    /// <paramref name="allowEmoji"/> an emoji is fine where an emoji is
    /// expected.
    /// </summary>
    public static string? TextProblem(string? text, bool allowEmoji)
    {
        if (text is null)
            return null;
        // Order matters: text holding both code and emoji gets only the code wording.
        if (CodeIn(text))
            return Messages["text.code"];
        if (!allowEmoji && HasEmoji(text))
            return Messages["text.emoji"];
        if (!HasWords(text))
            return Messages["text.words"];
        return null;
    }

    private static bool HasWords(string text) => text.Any(char.IsLetter);

    private static int Letters(string text) => text.Count(char.IsLetter);

    /// <summary>
    /// Any surrogate counts, so every character beyond U+FFFF is treated as an emoji. Basic-plane
    /// Other Symbol characters such as © and ✓ count too.
    /// </summary>
    private static bool HasEmoji(string text) =>
        text.Any(char.IsSurrogate) || text.Any(ch => CharUnicodeInfo.GetUnicodeCategory(ch) == UnicodeCategory.OtherSymbol);

    /// <summary>
    /// Zero-width, bidirectional and other invisible characters have no
    /// business in a form field — one can make a text look like another
    /// and hide in the middle of a GSTIN or an IFSC.
    /// </summary>
    private static bool IsInvisible(char ch) =>
        ch is '\u200B' or '\u200C' or '\u200D' or '\u200E' or '\u200F'
            or '\u2060' or '\u2061' or '\u2062' or '\u2063' or '\u2064'
            or '\uFEFF' || (ch is >= '\u202A' and <= '\u202E') || (ch is >= '\u2066' and <= '\u2069');

    /// <summary>
    /// Letters and combining marks of any script are allowed, so Devanagari vowel signs pass;
    /// digits do not.
    /// </summary>
    [GeneratedRegex(@"^[\p{L}\p{M} .'\-]+$")]
    private static partial Regex NameChars();

    [GeneratedRegex(@"^[\p{L}\p{M}\p{Nd} &.,'\-()/]+$")]
    private static partial Regex BusinessChars();

    [GeneratedRegex(@"^[\p{L}\p{M} .\-]+$")]
    private static partial Regex PlaceChars();

    [GeneratedRegex(@"^[\p{L}\p{M} ,.\-]+$")]
    private static partial Regex TerritoryChars();

    /// <summary>
    /// Letters match only in lower case, and the last label needs at least two letters.
    /// </summary>
    [GeneratedRegex(@"^[a-z0-9._%+\-']+@[a-z0-9\-]+(\.[a-z0-9\-]+)*\.[a-z]{2,}$")]
    private static partial Regex EmailPattern();

    [GeneratedRegex(@"(https?://|www\.)", RegexOptions.IgnoreCase)]
    private static partial Regex LinkPattern();

    /// <summary>
    /// Shape only: two-digit state, five letters, four digits, a letter, an entity character 1-9 or
    /// A-Z, a fixed "Z", then the check character. Input is upper-cased first because the pattern
    /// has no IgnoreCase.
    /// </summary>
    [GeneratedRegex(@"^(\d{2})[A-Z]{5}\d{4}[A-Z][1-9A-Z]Z[0-9A-Z]$")]
    private static partial Regex GstinPattern();

    /// <summary>
    /// Tabs are already spaces by the time this runs in CleanText; the pattern folds runs of
    /// spaces.
    /// </summary>
    [GeneratedRegex(@"[ \t]+")]
    private static partial Regex Spaces();
}
