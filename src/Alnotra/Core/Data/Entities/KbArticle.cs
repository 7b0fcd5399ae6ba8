using System;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A self-service resolution article (markdown - same renderer as IGMS/Grievance
/// penalties). Published-only ever reaches a partner; drafts live entirely in the
/// portal's CMS.
/// </summary>
public class KbArticle
{
    public int Id { get; set; }
    /// <summary>
    /// Required: every article sits in one KbCategory.
    /// </summary>
    public int CategoryId { get; set; }

    public string Slug { get; set; } = default!;
    public string Title { get; set; } = default!;
    public string BodyMarkdown { get; set; } = default!;   // ignored if Status != Published

    public Alnotra.Core.Common.Enums.KbArticleStatus Status { get; set; }
    public DateTime? PublishedAtUtc { get; set; }

    /// <summary>
    /// An int counter, which tops out at 2,147,483,647.
    /// </summary>
    public int ViewCount { get; set; }
    /// <summary>
    /// Helpfulness is derived from these two, e.g. 30 yes and 10 no gives 75%.
    /// </summary>
    public int HelpfulYes { get; set; }
    public int HelpfulNo { get; set; }

    /// <summary>
    /// BCP-47 language tag (the self-serve portal carries a
    /// language seam). Single-language today; the read path invents nothing.
    /// </summary>
    public string Language { get; set; } = "en";

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[] RowVer { get; set; } = default!;
}
