using System.Net;
using System.Net.Http.Headers;
using System.Text.Json;
using Alnotra.Ops.Contracts;

namespace Alnotra.Ops.Client;

/// <summary>
/// Reads a report, a document, an image or JSON off the Ops platform with a
/// GET, where <see cref="OpsGateway"/> asks a module a question and names the
/// reply.
///
/// Every request carries the signed-in session's token and goes to the host
/// for the session's side.
/// </summary>
public sealed class OpsWeb(HttpClient http, OpsServer server, OpsAuth auth,
    OpsSession session, OpsGatewayClient gateway, OpsFileHttp? files = null)
{
    // The client that redirects are asked through: the one that hands a
    // redirect back rather than following it, when one is given; otherwise
    // the ordinary client.
    private readonly HttpClient _noRedirect = files?.Http ?? http;
    /// <summary>
    /// A file read back: its name, its media type and its bytes.
    ///
    /// Returns <c>null</c> when the platform answers with HTML instead of a
    /// file; a caller seeing null must not save what it asked for.
    /// </summary>
    public async Task<OpsFile?> FileAsync(string pathAndQuery,
        CancellationToken ct = default)
    {
        // FileAsync reads through the ordinary client, so any redirect that client follows is
        // behind it before the media type is checked.
        using var response = await GetAsync(pathAndQuery, ct);
        var type = response.Content.Headers.ContentType?.MediaType
            ?? "application/octet-stream";
        // An HTML answer counts as a page, not a file, so the caller gets null and nothing is
        // saved.
        if (type.StartsWith("text/html", StringComparison.OrdinalIgnoreCase))
            return null;
        // A file served for download names itself; a link that does not still
        // deserves a name that says what it is, not the bare path.
        var name = response.Content.Headers.ContentDisposition?.FileNameStar
            ?? response.Content.Headers.ContentDisposition?.FileName;
        // Without a header name, the path before the first '?' names the file:
        // "/reports/day.csv?d=3" gives "day.csv".
        name = string.IsNullOrWhiteSpace(name)
            ? Path.GetFileName(pathAndQuery.Split('?', StringSplitOptions.None)[0])
            : name.Trim('"');
        // A name with no dot gets an extension from the media type: "/export" sent as
        // application/pdf becomes "export.pdf". An empty name becomes "download", with no
        // extension for an unknown type.
        if (string.IsNullOrWhiteSpace(name) || !name.Contains('.', StringComparison.Ordinal))
            name = (string.IsNullOrWhiteSpace(name) ? "download" : name) + Extension(type);
        return new OpsFile(name, type, await response.Content.ReadAsByteArrayAsync(ct));
    }

    /// <summary>
    /// Follows a link a file can come back on and says through
    /// <see cref="OpsFetch"/> whether it answered with a file or with a place
    /// to go: a redirect's location, or the page an HTML answer ended up at
    /// when that differs from the path asked for.
    /// </summary>
    public async Task<OpsFetch> FetchAsync(string pathAndQuery,
        CancellationToken ct = default)
    {
        // The 3xx must come back as an answer here, not be followed or thrown as a problem.
        using var response = await GetAsync(pathAndQuery, ct, _noRedirect, true);
        if (((int)response.StatusCode) is >= 300 and < 400)
        {
            var location = response.Headers.Location;
            return location is null ? new(null, null)
                : new(null, location.IsAbsoluteUri
                    ? location.PathAndQuery : location.OriginalString);
        }
        var type = response.Content.Headers.ContentType?.MediaType
            ?? "application/octet-stream";
        if (type.StartsWith("text/html", StringComparison.OrdinalIgnoreCase))
        {
            // The request URI shows where a followed redirect ended. Case and a trailing slash are
            // ignored, so "/Docs/" and "/docs" count as the same page and give neither file nor
            // place.
            var where = response.RequestMessage?.RequestUri;
            var path = pathAndQuery.Split('?', StringSplitOptions.None)[0];
            return where is not null
                && !string.Equals(where.AbsolutePath.TrimEnd('/'),
                    path.TrimEnd('/'), StringComparison.OrdinalIgnoreCase)
                ? new(null, where.PathAndQuery) : new(null, null);
        }
        return new(await ToFileAsync(response, type, pathAndQuery, ct), null);
    }

    /// <summary>
    /// Names the file by the same rules as FileAsync.
    /// </summary>
    static async Task<OpsFile> ToFileAsync(HttpResponseMessage response, string type,
        string pathAndQuery, CancellationToken ct)
    {
        var name = response.Content.Headers.ContentDisposition?.FileNameStar
            ?? response.Content.Headers.ContentDisposition?.FileName;
        name = string.IsNullOrWhiteSpace(name)
            ? Path.GetFileName(pathAndQuery.Split('?', StringSplitOptions.None)[0])
            : name.Trim('"');
        if (string.IsNullOrWhiteSpace(name) || !name.Contains('.', StringComparison.Ordinal))
            name = (string.IsNullOrWhiteSpace(name) ? "download" : name) + Extension(type);
        return new OpsFile(name, type, await response.Content.ReadAsByteArrayAsync(ct));
    }

    /// <summary>
    /// A link that serves JSON rather than a page, read back as what it said.
    /// <c>null</c> when the platform answers 404 for that link.
    /// </summary>
    public async Task<string?> JsonAsync(string pathAndQuery,
        CancellationToken ct = default)
    {
        // Only a 404 becomes null; every other failure from GetAsync still throws.
        try
        {
            using var response = await GetAsync(pathAndQuery, ct);
            return await response.Content.ReadAsStringAsync(ct);
        }
        catch (OpsApiException ex) when (ex.Status == 404) { return null; }
    }

    /// <summary>
    /// Here a 3xx is not an answer, so one that reaches this point is thrown as a problem.
    /// </summary>
    Task<HttpResponseMessage> GetAsync(string pathAndQuery, CancellationToken ct)
        => GetAsync(pathAndQuery, ct, http, false);

    async Task<HttpResponseMessage> GetAsync(string pathAndQuery,
        CancellationToken ct, HttpClient http, bool redirectIsAnswer)
    {
        // Every read here leaves carrying the session's token, refreshed once
        // if the server turns it away.
        var token = await auth.AccessTokenAsync(ct)
            ?? throw new OpsApiException("You are signed out.", "app.signed_out", 401, null);
        // The base has no trailing slash, so a slash is added only when the path lacks one: "r/x"
        // gives base + "/r/x".
        var url = server.Current.BaseFor(session.Side)
            + (pathAndQuery.StartsWith('/') ? "" : "/") + pathAndQuery;
        // At most two passes: only the first may refresh after a 401.
        for (var attempt = 0; ; attempt++)
        {
            // A new request each pass, since a sent HttpRequestMessage cannot be sent again.
            using var request = new HttpRequestMessage(HttpMethod.Get, url);
            gateway.Authorise(request, token);
            // Accept is reset after authorising so that any media type can come back.
            request.Headers.Accept.Clear();
            request.Headers.Accept.ParseAdd("*/*");
            HttpResponseMessage response;
            try { response = await http.SendAsync(request, ct); }
            catch (HttpRequestException ex)
            {
                // A transport failure surfaces as the gateway's offline error, not as a raw
                // HttpRequestException.
                throw OpsGatewayClient.Offline(ex);
            }
            // A second 401 is not retried; it falls through and is thrown as a problem.
            if (response.StatusCode == HttpStatusCode.Unauthorized && attempt == 0)
            {
                response.Dispose();
                // The refused token is passed to the refresh, then the token is read again.
                if (await auth.RefreshAsync(token, ct)
                    && await auth.AccessTokenAsync(ct) is { } fresh) { token = fresh; continue; }
                throw new OpsApiException("Your sign-in has ended. Sign in again.", "app.signed_out",
                    401, null);
            }
            // A caller that asked for redirects as answers gets the 3xx back
            // as it is.
            var status = (int)response.StatusCode;
            // Checked before IsSuccessStatusCode, which is false for every 3xx.
            if (redirectIsAnswer && status is >= 300 and < 400)
                return response;
            if (!response.IsSuccessStatusCode)
            {
                // The response is disposed here because the caller never receives it.
                var ex = await OpsGatewayClient.ReadProblemAsync(response, ct);
                response.Dispose();
                throw ex;
            }
            return response;
        }
    }

    /// <summary>
    /// The file extension for a media type, for an answer that came with a
    /// type rather than a name.
    /// </summary>
    static string Extension(string mediaType) => mediaType switch
    {
        "text/csv" => ".csv",
        "application/pdf" => ".pdf",
        "application/zip" => ".zip",
        "application/json" => ".json",
        "text/xml" or "application/xml" => ".xml",
        "text/plain" => ".txt",
        "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" => ".xlsx",
        "image/png" => ".png",
        "image/jpeg" => ".jpg",
        "image/webp" => ".webp",
        _ => "",
    };
}
