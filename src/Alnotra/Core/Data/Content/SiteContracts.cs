/*
 * Plain data shapes for site content and reports: a page snapshot that lists its blocks as
 * integers, the editable fields of a content block with its cards, features and FAQs, and the
 * parameters and chart records of a report. The types hold values only and run no checks. List
 * properties on the two classes start empty, so callers can add items without testing for null.
 */
namespace Alnotra.Core.Data.Content;

/// <summary>Viewer page model — DB-projection-free.</summary>
public sealed record SitePageSnapshot(
    string Title, string? SeoTitle, string? SeoDescription, string? OgImageUrl,
    bool Noindex, bool InSitemap, short? ProductId,
    IReadOnlyList<int> Blocks);

/// <summary>Curated content blocks.</summary>
public sealed class SiteBlockContent
{
    // hero
    public string? Anchor { get; set; }
    /// <summary>
    /// Every hero field is nullable, so a renderer must cope with any of them being missing.
    /// </summary>
    public string? Eyebrow { get; set; }
    public string? Heading { get; set; }
    public string? Text { get; set; }
    public string? PrimaryText { get; set; }
    public string? PrimaryUrl { get; set; }
    public string? SecondaryText { get; set; }
    public string? SecondaryUrl { get; set; }
    // cards / features / faq
    public List<SiteCard> Cards { get; set; } = [];
    public string? Style { get; set; }
    /// <summary>
    /// Columns has no initializer, so it is 0 unless set.
    /// </summary>
    public int Columns { get; set; }
    public List<SiteFeature> Features { get; set; } = [];
    public List<SiteFaq> Faqs { get; set; } = [];
    /// <summary>
    /// MaxItems starts at 6 when a block is created without setting it.
    /// </summary>
    public int MaxItems { get; set; } = 6;
    // image
    public string? ImageUrl { get; set; }
    public string? ImageAlt { get; set; }
    public string? Subheading { get; set; }
    public string? Subtext { get; set; }
    public string? PanelHeading { get; set; }
    public string? PanelText { get; set; }
    public string? NoteHeading { get; set; }
    public string? NoteText { get; set; }
    // template bindings
    public bool ShowAddOns { get; set; }
    // article
    public string? Markdown { get; set; }
}

/// <summary>
/// Url defaults to null, so a feature can be built from three values.
/// </summary>
public sealed record SiteFeature(string Icon, string Title, string Text, string? Url = null);
public sealed record SiteFaq(string Question, string Answer);

/// <summary>One card of a cards/features block — rich enough for a benefit card or a mini page.</summary>
public sealed class SiteCard
{
    /// <summary>
    /// Title is the only non-nullable text on a card and starts as an empty string. Bullets and
    /// Items start as empty lists.
    /// </summary>
    public string Title { get; set; } = "";
    public string? Icon { get; set; }
    public string? Label { get; set; }
    public string? Text { get; set; }
    public string? Illustration { get; set; }
    public string? ImageUrl { get; set; }
    public List<string> Bullets { get; set; } = [];
    public List<SiteFeature> Items { get; set; } = [];
    public string? LinkText { get; set; }
    public string? LinkUrl { get; set; }
}

/// <summary>Report query parameters.</summary>
public sealed record ReportParams(DateOnly From, DateOnly To, short? ProductId = null, string? Metric = null);
public sealed record RetentionFloor(int Days, string Law);
/// <summary>One drawable chart — discriminated on Kind.</summary>
public sealed record ReportChart(
    string Kind,                 // "line" | "bar"
    string Title,
    IReadOnlyList<string> Labels,
    IReadOnlyList<ReportSeries> Series)
{
    /// <summary>
    /// These constants are the two values named for Kind. The record does not compare Kind against
    /// them, so any string is accepted.
    /// </summary>
    public const string Line = "line";
    public const string Bar = "bar";
}
