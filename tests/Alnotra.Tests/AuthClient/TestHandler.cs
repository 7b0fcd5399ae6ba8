using System.Net;
using System.Net.Http.Headers;
using System.Text;

namespace Alnotra.Tests.AuthClient;

/// <summary>
/// Stands in for the server: answers each request through the given function and keeps what
/// was sent (method, address, body, bearer) for the test to check.
/// </summary>
public sealed class TestHandler(Func<HttpRequestMessage, string, HttpResponseMessage> answer) : HttpMessageHandler
{
    public List<(HttpMethod Method, Uri Uri, string Body, string? Bearer, HttpRequestHeaders Headers)> Sent { get; } = [];

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct)
    {
        var body = request.Content is null ? "" : await request.Content.ReadAsStringAsync(ct);
        lock (Sent) Sent.Add((request.Method, request.RequestUri!, body, request.Headers.Authorization?.Parameter, request.Headers));
        var response = answer(request, body);
        response.RequestMessage ??= request;
        return response;
    }

    public static HttpResponseMessage Json(string json, HttpStatusCode status = HttpStatusCode.OK, string type = "application/json") =>
        new(status) { Content = new StringContent(json, Encoding.UTF8, type) };

    /// <summary>A three-part token whose payload is the given JSON; the signature is not checked.</summary>
    public static string Jwt(string payloadJson) =>
        "e30." + Convert.ToBase64String(Encoding.UTF8.GetBytes(payloadJson)).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".sig";
}
