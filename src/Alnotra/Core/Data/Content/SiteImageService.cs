namespace Alnotra.Core.Data.Content
{
    /// <summary>The website's image URLs, so the content pages do not carry the owner-type constant inline.</summary>
    public sealed class SiteImageService
    {
        public const string OwnerType = "SiteImage";

        /// <summary>The public URL of an image, built from its id and a sanitised file name.</summary>
        public static string UrlFor(Guid id, string fileName)
        {
            // Keeps only the name after the last path separator, lower-cased. Anything but ASCII
            // letters, digits, '-' or '.' becomes '-', and edge dashes are trimmed, so "a/My
            // Photo.PNG" gives "my-photo.png".
            var safe = new string(Path.GetFileName(fileName).ToLowerInvariant()
                .Select(ch => char.IsAsciiLetterOrDigit(ch) || ch is '-' or '.' ? ch : '-').ToArray()).Trim('-');
            // A name that trims to nothing falls back to "image". The id is written as 32 hex
            // digits with no hyphens.
            return $"/media/{id:N}/{(safe.Length == 0 ? "image" : safe)}";
        }
    }
}
