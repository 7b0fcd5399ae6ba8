using System;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// Self-service portal category. Additive to the operational portal - never
/// drives case routing. The unique (product, slug) makes the URL stable.
/// </summary>
public class KbCategory
{
    public int Id { get; set; }
    public short? ProductId { get; set; }       // null = all products

    public string Name { get; set; } = default!;
    /// <summary>
    /// Part of the URL, so changing it moves the page.
    /// </summary>
    public string Slug { get; set; } = default!;
    /// <summary>
    /// A short, so order values run up to 32767.
    /// </summary>
    public short SortOrder { get; set; }

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[] RowVer { get; set; } = default!;
}
