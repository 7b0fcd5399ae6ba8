using System.Collections;
using System.Net;
using System.Security.Claims;
using Microsoft.Extensions.Primitives;

namespace Microsoft.AspNetCore.Http;

/// <summary>
/// The request a screen is rendered for: who is asking, what was asked and what goes back. The app
/// builds one per screen; nothing here talks to a network.
/// </summary>
public sealed class HttpContext(HttpRequest request, ClaimsPrincipal user, CancellationToken requestAborted)
{
    public HttpRequest Request { get; } = request;

    public HttpResponse Response { get; } = new();

    /// <summary>Settable, so a renewed screen takes the session's current user.</summary>
    public ClaimsPrincipal User { get; set; } = user;

    public ConnectionInfo Connection { get; } = new();

    public CancellationToken RequestAborted { get; } = requestAborted;
}

/// <summary>
/// Path and form are read through the delegates on every access, so they follow the current
/// address and the form just posted.
/// </summary>
public sealed class HttpRequest(Func<string> path, Func<IFormCollection?> form, string host)
{
    public string Path => path();

    /// <summary>Null when nothing has been posted.</summary>
    public IFormCollection? Form => form();

    public string Host { get; } = host;

    public HeaderDictionary Headers { get; } = new();
}

public sealed class HttpResponse
{
    public int StatusCode { get; set; } = StatusCodes.Status200OK;
}

/// <summary>An in-app request has no remote end, so the address stays null.</summary>
public sealed class ConnectionInfo
{
    public IPAddress? RemoteIpAddress { get; set; }
}

/// <summary>
/// Header values by name, without regard to case. A header never set reads as empty.
/// </summary>
public sealed class HeaderDictionary : IEnumerable<KeyValuePair<string, StringValues>>
{
    private readonly Dictionary<string, StringValues> _values = new(StringComparer.OrdinalIgnoreCase);

    public StringValues this[string key]
    {
        get => _values.TryGetValue(key, out var value) ? value : StringValues.Empty;
        set => _values[key] = value;
    }

    public StringValues UserAgent
    {
        get => this["User-Agent"];
        set => this["User-Agent"] = value;
    }

    public IEnumerator<KeyValuePair<string, StringValues>> GetEnumerator() => _values.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

/// <summary>
/// A posted form: the fields as given (the caller picks the key comparer) and the files. A field
/// not posted reads as empty.
/// </summary>
public sealed class FormCollection(Dictionary<string, StringValues> fields, IFormFileCollection? files = null)
    : IFormCollection
{
    public int Count => fields.Count;

    public ICollection<string> Keys => fields.Keys;

    public IFormFileCollection Files { get; } = files ?? new FormFileCollection();

    public StringValues this[string key] => fields.TryGetValue(key, out var value) ? value : StringValues.Empty;

    public bool ContainsKey(string key) => fields.ContainsKey(key);

    public bool TryGetValue(string key, out StringValues value) => fields.TryGetValue(key, out value);

    public IEnumerator<KeyValuePair<string, StringValues>> GetEnumerator() => fields.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

/// <summary>One posted file, held in memory.</summary>
public sealed class FormFile(string name, string fileName, string contentType, byte[] content) : IFormFile
{
    public string ContentType { get; } = contentType;

    public string ContentDisposition => $"form-data; name=\"{Name}\"; filename=\"{FileName}\"";

    public long Length => content.LongLength;

    public string Name { get; } = name;

    public string FileName { get; } = fileName;

    /// <summary>A read-only stream over the file's bytes; each call starts at the beginning.</summary>
    public Stream OpenReadStream() => new MemoryStream(content, writable: false);

    public void CopyTo(Stream target) => target.Write(content, 0, content.Length);

    public Task CopyToAsync(Stream target, CancellationToken cancellationToken = default) =>
        target.WriteAsync(content, 0, content.Length, cancellationToken);
}

/// <summary>
/// Posted files in order. Lookups by field name ignore case; the first file of a name wins.
/// </summary>
public sealed class FormFileCollection : List<IFormFile>, IFormFileCollection
{
    public IFormFile this[string name] => GetFile(name);

    /// <summary>Null when no file was posted under the name.</summary>
    public IFormFile GetFile(string name) =>
        this.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase))!;

    public IReadOnlyList<IFormFile> GetFiles(string name) =>
        this.Where(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase)).ToList();
}
