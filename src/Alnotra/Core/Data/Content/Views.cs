using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Content;

/// <summary>Article found by a help-centre search.</summary>
public sealed record KbHit(
    int Id,
    string ProductPath,
    string Slug,
    string Title,
    string Category,
    string Snippet);

/// <summary>Article page ready to render, with related articles.</summary>
public sealed record KbArticleView(
    KbArticle Article,
    KbCategory Category,
    string ProductPath,
    IReadOnlyList<KbHit> Related);
