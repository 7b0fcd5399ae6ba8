using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Content;

/// <summary>
/// Build-time projection of a <see cref="SiteBlock"/> row, with the block's <c>Content</c> JSON
/// already deserialised into the concrete <see cref="SiteBlockContent"/> variant. The public-site
/// shell draws these in <c>SortOrder</c>; depending on <see cref="Kind"/> it renders static
/// markup (heading/text/image/cta), a pricing ladder built from the catalog (product/pricing), or a
/// testimonial list (testimonial). <see cref="Id"/> is the block's row id; <see cref="ProductId"/>
/// is the linked catalog product id (<c>null</c> for the content kinds); <see cref="Plans"/> is
/// populated only for <c>Product</c>/<c>Pricing</c>; <see cref="Testimonials"/> is populated only for
/// <c>Testimonial</c>. An empty list is fine for the content kinds.
/// </summary>
public sealed record SiteRenderBlock(
    int Id,
    SiteBlockKind Kind,
    short? ProductId,
    SiteBlockContent Content,
    IReadOnlyList<SitePlan> Plans,
    IReadOnlyList<SiteTestimonial> Testimonials,
    string ProductCode,
    string ProductName,
    IReadOnlyList<SiteAddOn>? AddOns = null);

/// <summary>
/// A single site page rendered from the tenant's own public content schema — the page envelope
/// (<see cref="Path"/>/<see cref="Title"/>/SEO/<see cref="Noindex"/>/<see cref="Preview"/>) plus its
/// ordered <see cref="Blocks"/>, each carrying its decoded <see cref="SiteBlockContent"/>.
/// </summary>
public sealed record SiteRenderPage(
    int Id,
    string Path,
    string Title,
    string? SeoTitle,
    string? SeoDescription,
    string? OgImageUrl,
    bool Noindex,
    bool Preview,
    IReadOnlyList<SiteRenderBlock> Blocks,
    string Language = "en",
    IReadOnlyList<string>? Languages = null);
