/*
 * Declares, in the Microsoft.AspNetCore.Http namespace, read-only contracts for posted form fields
 * and files, query strings, cookie SameSite modes and a few HTTP status codes. Form and query
 * collections enumerate key and StringValues pairs and offer lookup by key, and the form also
 * exposes its uploaded files.
 */
using System.Collections;
using Microsoft.Extensions.Primitives;

namespace Microsoft.AspNetCore.Http;

public interface IFormCollection : IEnumerable<KeyValuePair<string, StringValues>>
{
    int Count { get; }

    ICollection<string> Keys { get; }

    bool ContainsKey(string key);

    bool TryGetValue(string key, out StringValues value);

    StringValues this[string key] { get; }

    IFormFileCollection Files { get; }
}

public interface IFormFile
{
    string ContentType { get; }

    string ContentDisposition { get; }

    long Length { get; }

    string Name { get; }

    string FileName { get; }

    Stream OpenReadStream();

    void CopyTo(Stream target);

    Task CopyToAsync(Stream target, CancellationToken cancellationToken = default);
}

public interface IFormFileCollection : IReadOnlyList<IFormFile>
{
    /// <summary>
    /// Files can be found by form field name as well as by position through IReadOnlyList.
    /// </summary>
    IFormFile this[string name] { get; }

    IFormFile GetFile(string name);

    IReadOnlyList<IFormFile> GetFiles(string name);
}

public interface IQueryCollection : IEnumerable<KeyValuePair<string, StringValues>>
{
    int Count { get; }

    ICollection<string> Keys { get; }

    bool ContainsKey(string key);

    bool TryGetValue(string key, out StringValues value);

    StringValues this[string key] { get; }
}

public enum SameSiteMode
{
    /// <summary>
    /// Unspecified is -1, so default(SameSiteMode) is None, not Unspecified.
    /// </summary>
    Unspecified = -1,
    None = 0,
    Lax = 1,
    Strict = 2,
}

public static class StatusCodes
{
    public const int Status200OK = 200;
    public const int Status400BadRequest = 400;
    public const int Status403Forbidden = 403;
    public const int Status404NotFound = 404;
}
