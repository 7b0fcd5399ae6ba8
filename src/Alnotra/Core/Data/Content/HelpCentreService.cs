/*
 * Exposes help-centre category and article operations by forwarding each call to an ops gateway
 * rather than doing the work here. Every method builds an operation name from the class and method
 * names and passes its arguments, in declared order, as an object array. The caller gets back
 * whatever typed result the gateway yields. Add and save calls pass true as the second argument,
 * while the listing calls pass false.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Content;

public sealed class HelpCentreService
{
    public const string AlnotraPath = "alnotra";

    private readonly IOpsGateway _gw;

    public HelpCentreService(IOpsGateway gw)
    {
        _gw = gw;
    }

    public Task<Result<KbCategory>> AddCategoryAsync(short? productId, string name, string slug, CancellationToken ct = default)
    {
        // The operation name comes from nameof, so renaming the class or a method changes the
        // string sent, for example "HelpCentreService.AddCategoryAsync".
        return _gw.CallAsync<Result<KbCategory>>(
            $"{nameof(HelpCentreService)}.{nameof(AddCategoryAsync)}",
            true,
            args: new object?[] { productId, name, slug },
            ct: ct);
    }

    public Task<IReadOnlyList<KbArticle>> ArticlesAsync(int? categoryId, string language, bool publishedOnly, CancellationToken ct = default)
    {
        return _gw.CallAsync<IReadOnlyList<KbArticle>>(
            $"{nameof(HelpCentreService)}.{nameof(ArticlesAsync)}",
            false,
            args: new object?[] { categoryId, language, publishedOnly },
            ct: ct);
    }

    /// <summary>
    /// With no arguments, this asks for "en" categories and passes true for publishedOnly.
    /// </summary>
    public Task<IReadOnlyList<KbCategoryView>> CategoriesAsync(string language = "en", bool publishedOnly = true, CancellationToken ct = default)
    {
        return _gw.CallAsync<IReadOnlyList<KbCategoryView>>(
            $"{nameof(HelpCentreService)}.{nameof(CategoriesAsync)}",
            false,
            args: new object?[] { language, publishedOnly },
            ct: ct);
    }

    public Task<Result<KbArticle>> SaveArticleAsync(int? id, int categoryId, string language, string slug, string title, string body, KbArticleStatus status, Guid? by, CancellationToken ct = default)
    {
        return _gw.CallAsync<Result<KbArticle>>(
            $"{nameof(HelpCentreService)}.{nameof(SaveArticleAsync)}",
            true,
            args: new object?[] { id, categoryId, language, slug, title, body, status },
            ct: ct);
    }
}
