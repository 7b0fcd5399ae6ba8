/*
 * Backs the site editor. Instance methods fetch blocks, pages, menu items and testimonials through
 * the ops gateway. Static helpers normalise and classify page paths, check links and images, read
 * stored JSON with empty fallbacks instead of exceptions, and validate block content before it is
 * saved. The Parse/Format pairs convert features, FAQs and cards between records and a line-based
 * text form the editor edits, and Format output is laid out so the matching Parse reads it back.
 * Validate builds on SafeLink, SafeImage and the anchor pattern, and SafeLink builds on SafeUrl.
 */
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.RegularExpressions;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Content;

/// <summary>
/// The Site workspace — pages composed of blocks, the menu behind the header, and the testimonials
/// the home page shows.
/// </summary>
public sealed partial class SiteCmsService
{
    private readonly IOpsGateway _gw;

    public SiteCmsService(IOpsGateway gw)
    {
        _gw = gw;
    }

    /// <summary>
    /// includeArchived is forwarded as the only argument. Block and testimonial reads pass true as
    /// CallAsync's second argument, while page and menu reads pass false.
    /// </summary>
    public Task<IReadOnlyList<SiteBlockRow>> BlocksAsync(bool includeArchived, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<SiteBlockRow>>("SiteCmsService.BlocksAsync", true, [includeArchived], ct);

    public Task<SiteBlock?> BlockAsync(int id, CancellationToken ct = default)
        => _gw.CallAsync<SiteBlock?>("SiteCmsService.BlockAsync", true, [id], ct);

    /// <summary>
    /// The "#ct" and "#siteId-ct" suffixes give each overload its own operation name, so the
    /// gateway can tell the two PagesAsync calls apart.
    /// </summary>
    public Task<IReadOnlyList<SitePageRow>> PagesAsync(CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<SitePageRow>>("SiteCmsService.PagesAsync#ct", false, [], ct);

    /// <summary>Pages of one site. Null is every site.</summary>
    public Task<IReadOnlyList<SitePageRow>> PagesAsync(int? siteId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<SitePageRow>>("SiteCmsService.PagesAsync#siteId-ct", false, [siteId], ct);

    public Task<SitePage?> PageAsync(int id, CancellationToken ct = default)
        => _gw.CallAsync<SitePage?>("SiteCmsService.PageAsync", false, [id], ct);

    public Task<IReadOnlyList<SiteMenuItem>> MenuItemsAsync(CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<SiteMenuItem>>("SiteCmsService.MenuItemsAsync#ct", false, [], ct);

    /// <summary>
    /// Same overload naming as PagesAsync. A null siteId is forwarded as is.
    /// </summary>
    public Task<IReadOnlyList<SiteMenuItem>> MenuItemsAsync(int? siteId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<SiteMenuItem>>("SiteCmsService.MenuItemsAsync#siteId-ct", false, [siteId], ct);

    public Task<IReadOnlyList<SiteTestimonial>> TestimonialsAsync(CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<SiteTestimonial>>("SiteCmsService.TestimonialsAsync", true, [], ct);

    /// <summary>
    /// Web defaults give camelCase, case-insensitive property matching. ReadContent and
    /// ReadSnapshot use these options, and ReadLayout does not because it only reads a bare list of
    /// integers.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    /// <summary>
    /// IsReserved blocks each of these and everything beneath it. For example, "/media/logo.png" is
    /// reserved, but "/mediakit" is not.
    /// </summary>
    public static readonly IReadOnlyList<string> ReservedPaths =
    [
        "/contact", "/grievance", "/track", "/help", "/status", "/forms", "/signup", "/error", "/health",
        "/sitemap.xml", "/robots.txt", "/_cms", "/_content", "/_framework", "/partners/apply", "/login", "/media",
    ];

    /// <summary>
    /// The only drawing keys Validate accepts for a card. ParseCards lower-cases "@ Flow" to "flow"
    /// before this check.
    /// </summary>
    public static readonly IReadOnlyList<string> Illustrations = ["dashboard", "flow", "devices"];

    /// <summary>
    /// SafeLink matches these exactly and case-sensitively, so "{Login}" is not a token.
    /// </summary>
    public static readonly IReadOnlyList<string> LinkTokens = ["{whatsapp}", "{email}", "{phone}", "{login}"];

    public static readonly IReadOnlyList<string> BuiltInPaths =
    [
        "/", "/partners", "/privacy", "/terms", "/refund", "/grievance-officer", "/sub-processors", "/custom-development",
    ];

    /// <summary>
    /// An anchor is one lower-case letter followed by up to 39 letters, digits or hyphens, so it is
    /// at most 40 characters.
    /// </summary>
    [GeneratedRegex("^[a-z][a-z0-9-]{0,39}$")]
    private static partial Regex AnchorPattern();

    /// <summary>
    /// Each segment is lower-case letters or digits, with single hyphens only between them.
    /// "/how-it-works/faq" passes, while "/a--b", "/-a" and a lone "/" fail; NormalisePath handles
    /// "/" before reaching this.
    /// </summary>
    [GeneratedRegex("^/(?:[a-z0-9]+(?:-[a-z0-9]+)*)(?:/[a-z0-9]+(?:-[a-z0-9]+)*)*$")]
    private static partial Regex PathPattern();

    /// <summary>
    /// Exactly one segment after "/products/". Hyphens are allowed anywhere in it, unlike in
    /// PathPattern.
    /// </summary>
    [GeneratedRegex("^/products/[a-z0-9-]+$")]
    private static partial Regex ProductPath();

    /// <summary>
    /// Comparison is exact and case-sensitive, so pass a path that NormalisePath has already
    /// produced.
    /// </summary>
    public static bool IsBuiltIn(string path)
        => BuiltInPaths.Contains(path) || ProductPath().IsMatch(path);

    /// <summary>A page path in its one stored form — lower case, a leading slash, no trailing slash.
    /// Null when it is empty or not a valid path.</summary>
    public static string? NormalisePath(string? path)
    {
        // Null becomes empty, and trimming and lower-casing happen first. For example, "
        // About/Team/ " becomes "about/team/", then "/about/team/", then "/about/team".
        var p = (path ?? "").Trim().ToLowerInvariant();
        if (p.Length == 0) return null;
        if (!p.StartsWith('/')) p = "/" + p;
        // Trimming is skipped for a single "/" so the root survives. "//" trims to an empty
        // string, which fails the pattern and yields null.
        if (p.Length > 1) p = p.TrimEnd('/');
        if (p == "/") return p;
        // The 200-character limit applies after normalisation.
        return p.Length > 200 || !PathPattern().IsMatch(p) ? null : p;
    }

    /// <summary>
    /// Ordinal comparison of the already-normalised path against each reserved entry, either equal
    /// or followed by "/".
    /// </summary>
    public static bool IsReserved(string path)
        => ReservedPaths.Any(r => path == r || path.StartsWith(r + "/", StringComparison.Ordinal));

    /// <summary>
    /// 16 random bytes from the cryptographic generator become 32 lower-case hex characters.
    /// </summary>
    public static string NewToken()
        => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();

    public static SiteBlockContent ReadContent(string? json)
    {
        // Null, blank, malformed JSON and the literal "null" all yield empty content. Only
        // JsonException is caught, so other failures still propagate.
        if (string.IsNullOrWhiteSpace(json)) return new SiteBlockContent();
        try
        {
            return JsonSerializer.Deserialize<SiteBlockContent>(json, Json) ?? new SiteBlockContent();
        }
        catch (JsonException)
        {
            return new SiteBlockContent();
        }
    }

    public static IReadOnlyList<int> ReadLayout(string? json)
    {
        // Missing or malformed JSON gives an empty list rather than an error, so a broken layout
        // renders as a page with no blocks.
        if (string.IsNullOrWhiteSpace(json)) return Array.Empty<int>();
        try
        {
            return JsonSerializer.Deserialize<List<int>>(json) ?? new List<int>();
        }
        catch (JsonException)
        {
            return Array.Empty<int>();
        }
    }

    public static SitePageSnapshot? ReadSnapshot(string? json)
    {
        // Unlike ReadContent, this returns null rather than an empty object when the snapshot is
        // missing or unreadable.
        if (string.IsNullOrWhiteSpace(json)) return null;
        try
        {
            return JsonSerializer.Deserialize<SitePageSnapshot>(json, Json);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>What is wrong with a block's content, in words for the editor — null when it can be saved.</summary>
    public static string? Validate(SiteBlockKind kind, SiteBlockContent c)
    {
        // Checks run in a fixed order and only the first failure is returned. Absent links pass
        // through OptionalLink.
        if (!OptionalLink(c.PrimaryUrl) || !OptionalLink(c.SecondaryUrl))
            return "Button links must be https:// addresses, paths on this site, mailto: or {whatsapp}, {email}, {phone}, {login}.";
        if (c.Anchor != null && !AnchorPattern().IsMatch(c.Anchor))
            return "The in-page address: lower-case letters, digits and hyphens, starting with a letter (services, how-it-works).";
        if (c.ImageUrl != null && !SafeImage(c.ImageUrl))
            return "The picture must be a path on this site (/media/… from Website → Images, or /site/…).";
        // Allowed values are 0, 2, 3 and 4. For example, 1, 5 and -1 are all rejected.
        if (c.Columns is < 0 or > 4 || c.Columns == 1)
            return "Cards per row: 2, 3, 4, or 0 for as many as fit.";

        // Card checks run for every block kind, not only Cards, before the kind-specific rules
        // below.
        foreach (var card in c.Cards)
        {
            if (string.IsNullOrWhiteSpace(card.Title))
                return "Every card needs a title.";
            if (card.ImageUrl != null && !SafeImage(card.ImageUrl))
                return $"Card \"{card.Title}\": the picture must be a path on this site.";
            if (card.Illustration != null && !Illustrations.Contains(card.Illustration))
                return $"Card \"{card.Title}\": drawn pictures are {string.Join(", ", Illustrations)}.";
            if (card.LinkUrl != null && !SafeLink(card.LinkUrl))
                return $"Card \"{card.Title}\": the link must be an https:// address or a path on this site.";
            // Link words and address must be both present or both blank. "> More" parsed without a
            // url leaves LinkText "More" and LinkUrl null, which fails here.
            if (string.IsNullOrWhiteSpace(card.LinkText) != string.IsNullOrWhiteSpace(card.LinkUrl))
                return $"Card \"{card.Title}\": give the link both its words and its address.";
            foreach (var item in card.Items)
            {
                if (item.Icon != null && !(item.Icon.Length <= 3 && item.Icon.All(char.IsLetterOrDigit)))
                    return $"Card \"{card.Title}\", point \"{item.Title}\": the mark in [ ] is one to three letters or digits (KG).";
            }
            // Runs after the mark loop, so a bad mark on a later point is reported before a bad
            // link on an earlier one.
            foreach (var item in card.Items)
            {
                if (item.Url != null && !SafeLink(item.Url))
                    return $"Card \"{card.Title}\", point \"{item.Title}\": the link must be an https:// address or a path on this site.";
            }
        }

        // Kinds not listed fall to default and pass once the common checks above succeed.
        switch (kind)
        {
            case SiteBlockKind.Highlight:
                return string.IsNullOrWhiteSpace(c.Heading) ? "Write a heading." : null;
            case SiteBlockKind.Hero:
            case SiteBlockKind.CallToAction:
            case SiteBlockKind.Contact:
                if (string.IsNullOrWhiteSpace(c.Heading))
                    return "Write a heading.";
                // Each button's text and url follow the same both-or-neither rule as card links.
                if (string.IsNullOrWhiteSpace(c.PrimaryText) != string.IsNullOrWhiteSpace(c.PrimaryUrl))
                    return "Give the button both its words and its link.";
                if (string.IsNullOrWhiteSpace(c.SecondaryText) != string.IsNullOrWhiteSpace(c.SecondaryUrl))
                    return "Give the second button both its words and its link.";
                return null;
            case SiteBlockKind.Cards:
                return c.Cards.Count == 0 ? "Add at least one card." : null;
            case SiteBlockKind.Features:
                return c.Features.Count == 0 ? "List at least one feature." : null;
            case SiteBlockKind.Faq:
                return c.Faqs.Count == 0 ? "Add at least one question with its answer." : null;
            case SiteBlockKind.Text:
                return string.IsNullOrWhiteSpace(c.Markdown) ? "Write the text." : null;
            case SiteBlockKind.Testimonials:
                // A missing or out-of-range count fails. For example, 0 and 13 are rejected.
                return c.MaxItems is < 1 or > 12 ? "Show between 1 and 12 testimonials." : null;
            case SiteBlockKind.Stats:
                // Stats reuse the Features list, so "99.9 | uptime" goes through ParseFeatures
                // with "99.9" as title and "uptime" as text.
                return c.Features.Count == 0 ? "List at least one figure (number | label)." : null;
            default:
                return null;
        }
    }

    /// <summary>Page urls must be safe internal paths or https addresses — the menu and buttons are
    /// data, not HTML, so this is what keeps them from carrying a script.</summary>
    public static bool SafeUrl(string url)
        => url.StartsWith('/') && !url.StartsWith("//", StringComparison.Ordinal) && !url.Contains('\\')
           || Uri.TryCreate(url, UriKind.Absolute, out var u) && u.Scheme == Uri.UriSchemeHttps;

    /// <summary>Where a button may point: a safe url, one of the link tokens, an in-page #anchor,
    /// or a mailto: address that carries no markup.</summary>
    public static bool SafeLink(string url)
        => SafeUrl(url) || LinkTokens.Contains(url)
           || url.StartsWith('#') && url.Length > 1 && !url.Contains('\\') && !url.Contains(':')
           || url.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) && url.Length > 8
              && !url.Contains('<') && !url.Contains('"');

    /// <summary>Where an image lives — internal only: a path on this app, never an external host.</summary>
    public static bool SafeImage(string url)
        => url.StartsWith('/') && !url.StartsWith("//", StringComparison.Ordinal) && !url.Contains('\\')
           && url.Length <= 300;

    /// <summary>
    /// Null means no link. A value must pass SafeLink, which accepts SafeUrl's single-slash
    /// internal paths or absolute https URLs, the exact tokens, "#name" without a colon or
    /// backslash, or "mailto:" with something after it and no "&lt;" or quote.
    /// </summary>
    internal static bool OptionalLink(string? u) => u == null || SafeLink(u);

    /// <summary>
    /// Each line is split on "|" and trimmed, which also strips a trailing "\r". For example, "KG |
    /// Fast | quick | easy" gives icon "KG", title "Fast" and text "quick | easy". "Fast | quick"
    /// gives no icon. "Fast" alone gives empty text. Blank lines are skipped.
    /// </summary>
    public static List<SiteFeature> ParseFeatures(string text)
    {
        var list = new List<SiteFeature>();
        foreach (var line in (text ?? "").Split('\n'))
        {
            var p = line.Split('|').Select(s => s.Trim()).ToArray();
            if (p.Length == 0 || p.All(s => s.Length == 0)) continue;
            if (p.Length >= 3)
            {
                // An empty first field with three or more parts gives a null icon, as in " | Fast
                // | quick".
                list.Add(new(p[0].Length == 0 ? null : p[0], p[1], string.Join(" | ", p.Skip(2)), null));
            }
            else if (p.Length == 2) list.Add(new(null, p[0], p[1], null));
            else list.Add(new(null, p[0], "", null));
        }
        return list;
    }

    /// <summary>
    /// The output reads back through ParseFeatures. A feature with empty text becomes "Fast | ",
    /// which parses as two fields with empty text.
    /// </summary>
    public static string FormatFeatures(IEnumerable<SiteFeature> items)
        => string.Join("\n", items.Select(f => (f.Icon == null ? "" : f.Icon + " | ") + f.Title + " | " + f.Text));

    public static List<SiteFaq> ParseFaqs(string text)
    {
        var list = new List<SiteFaq>();
        // "\r\n" is normalised first so the blank-line separator matches. Lines holding only
        // whitespace also count as blank.
        foreach (var block in Regex.Split((text ?? "").Replace("\r\n", "\n"), @"\n\s*\n"))
        {
            var lines = block.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
            // The first line is the question and the rest join with spaces into the answer. For
            // example, "Q?\nA1\nA2" gives ("Q?", "A1 A2"). A block with a single line is dropped.
            if (lines.Count >= 2) list.Add(new(lines[0], string.Join(" ", lines.Skip(1))));
        }
        return list;
    }

    /// <summary>
    /// Blank lines separate entries, so an answer that itself contains a blank line reads back as
    /// more than one block.
    /// </summary>
    public static string FormatFaqs(IEnumerable<SiteFaq> items) => string.Join("\n\n", items.Select(f => f.Question + "\n" + f.Answer));

    /// <summary>The Cards kind: cards are separated by "---" lines. The first line is "Icon | Title";
    /// "# Label" is the card's label, "@ value" its picture (a path) or drawing (a key), "- item" a
    /// bullet, "+ [mark] title | text | link" a point with an optional mark and destination, and
    /// "> text | url" the card's own button. Any other line is the card's text.</summary>
    public static List<SiteCard> ParseCards(string text)
    {
        var cards = new List<SiteCard>();
        // Lines of three or more hyphens split cards. "\r\n" is replaced first because, in
        // multiline mode, "$" matches only before "\n", so a trailing "\r" would stop the
        // separator matching.
        foreach (var block in Regex.Split((text ?? "").Replace("\r\n", "\n"), @"^\s*---+\s*$", RegexOptions.Multiline))
        {
            var lines = block.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
            // Empty blocks, such as text before a leading "---", produce no card.
            if (lines.Count == 0) continue;
            var head = lines[0].Split('|').Select(p => p.Trim()).ToArray();
            // "Fast" alone becomes the title. "KG | Fast | cheap" gives icon "KG" and title "Fast
            // | cheap". An empty first field gives a null icon.
            var card = head.Length < 2 ? new SiteCard { Title = head[0] }
                : new() { Icon = head[0].Length == 0 ? null : head[0], Title = string.Join(" | ", head.Skip(1)) };
            var prose = new List<string>();
            foreach (var line in lines.Skip(1))
            {
                // Each prefix needs its trailing space, so "-item" or "+point" falls through to
                // card text. Only the first matching prefix in this order applies.
                if (line.StartsWith("- ", StringComparison.Ordinal)) card.Bullets.Add(line[2..].Trim());
                else if (line.StartsWith("+ ", StringComparison.Ordinal))
                {
                    var body = line[2..].Trim();
                    string? mark = null;
                    var close = body.IndexOf(']', StringComparison.Ordinal);
                    // A mark needs "]" at index 2 to 5, so there are 1 to 4 characters inside the
                    // brackets. "[KG] Weight" gives "KG", while "[] x" stays as text. Validate
                    // later limits marks to three letters or digits.
                    if (body.StartsWith('[') && close is > 1 and <= 5)
                    {
                        mark = body[1..close].Trim();
                        body = body[(close + 1)..].Trim();
                    }
                    var f = body.Split('|').Select(p => p.Trim()).ToList();
                    string? to = null;
                    // A trailing destination on three or more fields splits off as the point's link.
                    if (f.Count >= 3 && LooksLikeLink(f[^1])) { to = f[^1]; f.RemoveAt(f.Count - 1); }
                    // "[ ]" trims to an empty mark, which becomes null here. For example, "+
                    // Weight | in kilos | /help" gives title "Weight", text "in kilos" and link
                    // "/help". "+ Help | /help" has only two fields, so "/help" stays as text.
                    card.Items.Add(new(string.IsNullOrEmpty(mark) ? null : mark, f[0], f.Count > 1 ? string.Join(" | ", f.Skip(1)) : "", to));
                }
                else if (line.StartsWith("# ", StringComparison.Ordinal)) card.Label = line[2..].Trim();
                // "@ value": a path is a picture, anything else is a drawing the card draws itself.
                else if (line.StartsWith("@ ", StringComparison.Ordinal))
                {
                    var v = line[2..].Trim();
                    // A repeated "@" line of the same kind overwrites the earlier value. One
                    // picture line and one drawing line can both be set.
                    if (v.StartsWith('/')) card.ImageUrl = v;
                    else card.Illustration = v.ToLowerInvariant();
                }
                // "> Text | url" — the card's own button; only the first separator splits.
                else if (line.StartsWith("> ", StringComparison.Ordinal))
                {
                    var p = line[2..].Split('|', 2).Select(s => s.Trim()).ToArray();
                    card.LinkText = p[0].Length == 0 ? null : p[0];
                    // An empty address after "|" or a missing "|" leaves LinkUrl null, which
                    // Validate rejects whenever link text is set.
                    card.LinkUrl = p.Length > 1 && p[1].Length > 0 ? p[1] : null;
                }
                else prose.Add(line);
            }
            // Text lines join with single spaces, so line breaks inside a card's text are not
            // kept.
            card.Text = prose.Count == 0 ? null : string.Join(" ", prose);
            cards.Add(card);
        }
        return cards;
    }

    /// <summary>A "+" item's trailing field reads as a destination: a URL, a mailto: address, a path,
    /// or one of the site's link tokens ("{login}") — anything else is still text.</summary>
    private static bool LooksLikeLink(string s)
        => s.StartsWith("https://", StringComparison.OrdinalIgnoreCase)
           || s.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
           || s.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase)
           || (s.StartsWith('/') && !s.Contains(' '))
           || (s.StartsWith('{') && s.EndsWith('}'));

    /// <summary>
    /// Fields are written in a fixed order (head, label, drawing, picture, text, bullets, points,
    /// button), with "---" between cards. ParseCards accepts these lines in any order.
    /// </summary>
    public static string FormatCards(IEnumerable<SiteCard> cards)
        => string.Join("\n---\n", cards.Select(c =>
        {
            // A point with a url always writes its text slot, even when empty. For example, "+
            // Help |  | /help" keeps three fields, so ParseCards splits "/help" back off as the
            // link.
            var items = string.Join("", c.Items.Select(f => "+ " + (f.Icon == null ? "" : "[" + f.Icon + "] ") +
                f.Title + (f.Url != null ? " | " + f.Text + " | " + f.Url : f.Text.Length == 0 ? "" : " | " + f.Text) + "\n"));
            var picture = c.ImageUrl == null ? "" : "@ " + c.ImageUrl + "\n";
            var drawing = c.Illustration == null ? "" : "@ " + c.Illustration + "\n";
            // The final newline is trimmed so the "\n---\n" join leaves no blank line. A button
            // with text but no url is written as "> text | ".
            return ((c.Icon == null ? c.Title : c.Icon + " | " + c.Title) + "\n" +
                (c.Label == null ? "" : "# " + c.Label + "\n") + drawing + picture + (c.Text == null ? "" : c.Text + "\n") +
                string.Join("", c.Bullets.Select(b => "- " + b + "\n")) + items +
                (c.LinkText == null ? "" : "> " + c.LinkText + " | " + c.LinkUrl + "\n")).TrimEnd('\n');
        }));
}
