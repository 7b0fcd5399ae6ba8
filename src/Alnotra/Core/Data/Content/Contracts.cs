/*
 * Immutable records that carry site content data: the fields submitted to save a page, summary
 * rows for listing pages and blocks, and a price tied to a billing cycle.
 */
namespace Alnotra.Core.Data.Content
{
    public sealed record SitePageInput(int? Id, string Path, short? ProductId, string Title, string? SeoTitle, string? SeoDescription, string? OgImageUrl, bool Noindex, bool InSitemap, int? SiteId = null, string? Language = null);
    /// <summary>
    /// Language is optional and defaults to "en" when a caller leaves it out.
    /// </summary>
    public sealed record SitePageRow(int Id, string Path, string Title, string? Product, Entities.SitePageStatus Status, bool HasDraftChanges, DateTime? PublishedAtUtc, int Blocks, bool OverridesBuiltIn, string Language = "en");
    public sealed record SiteBlockRow(int Id, string Name, Entities.SiteBlockKind Kind, string? Product, bool Published, bool HasDraftChanges, bool IsArchived, int UsedOnPages);
    /// <summary>
    /// Each price pairs one billing cycle with its amount.
    /// </summary>
    public sealed record SitePlanPrice(Common.Enums.BillingCycle Cycle, decimal Amount);
}
