using Alnotra.Core.Common.Results;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Content;

/// <summary>One uploaded image — metadata only; <see cref="Url"/> serves the bytes the page's
/// <c>{img:name}</c> token links to.</summary>
public sealed record SiteImageRow(
    Guid Id, string FileName, string ContentType, long SizeBytes, DateTime UploadedAtUtc)
{
    /// <summary>
    /// Built from Id and FileName on each read, so renaming the file changes the URL.
    /// </summary>
    public string Url => SiteImageService.UrlFor(Id, FileName);
}
