/*
 * Drives OpsWeb's FileAsync, FetchAsync and JsonAsync against a host whose handler answers from a
 * queue of replies, one per outgoing request, in order. After signing in on the organisation side,
 * each step queues exactly the replies its call should use. It then checks the result and the last
 * request the handler recorded. Token renewal, redirects, problem replies, a transport failure and
 * signing out are covered in turn.
 */
using System.Net;
using System.Net.Http.Headers;
using Alnotra.Ops.Client;
using Alnotra.Ops.Contracts;
using Alnotra.Tests.AuthClient;

namespace Alnotra.Tests.OpsClient;

public class WebTests
{
    /// <summary>
    /// Builds an OK reply of the given content type. A file name, when given, goes into an
    /// attachment Content-Disposition header, which is where FileAsync is expected to take the name
    /// from.
    /// </summary>
    static HttpResponseMessage File(string body, string type, string? fileName = null)
    {
        var response = TestHandler.Json(body, HttpStatusCode.OK, type);
        if (fileName is not null)
            response.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") { FileName = fileName };
        return response;
    }

    static HttpResponseMessage Redirect(string location) =>
        new(HttpStatusCode.Found) { Headers = { Location = new Uri(location, UriKind.RelativeOrAbsolute) } };

    [Fact]
    public async Task Files_redirects_and_json_are_read_with_the_sessions_token()
    {
        // Each request dequeues the next reply, so replies must be queued in the order the
        // requests go out. A request with nothing queued makes Dequeue throw and fails the test.
        var replies = new Queue<Func<HttpRequestMessage, HttpResponseMessage>>();
        using var host = new OpsHost((r, _) => replies.Dequeue()(r));
        replies.Enqueue(_ => OpsHost.Tokens("A1", "R1"));
        await host.SignInAsync();
        host.Get<OpsSession>().Use(OpsSide.Organisation);
        var web = host.Get<OpsWeb>();

        replies.Enqueue(_ => File("a,b", "text/csv"));
        // With no Content-Disposition, the name is expected from the last path segment with the
        // query dropped: reports/day.csv?d=3 gives day.csv.
        var csv = await web.FileAsync("reports/day.csv?d=3");
        Assert.Equal(("day.csv", "text/csv", "a,b"), (csv!.FileName, csv.ContentType, System.Text.Encoding.UTF8.GetString(csv.Content)));
        var sent = host.Handler.Sent[^1];
        Assert.Equal((HttpMethod.Get, "https://console.platform.example/reports/day.csv?d=3"), (sent.Method, sent.Uri.AbsoluteUri));
        Assert.Equal(OpsHost.Access("A1"), sent.Bearer);
        Assert.Equal("*/*", sent.Headers.Accept.ToString());

        // The quoted header value is expected back without its quotes.
        replies.Enqueue(_ => File("%PDF", "application/pdf", "\"Statement May.pdf\""));
        Assert.Equal("Statement May.pdf", (await web.FileAsync("/statements/5"))!.FileName);
        // With no header and no extension in the path, the name is the last segment plus an
        // extension drawn from the type: /export with application/pdf gives export.pdf.
        replies.Enqueue(_ => File("%PDF", "application/pdf"));
        Assert.Equal("export.pdf", (await web.FileAsync("/export"))!.FileName);
        // An HTML answer is a page, not a file, so FileAsync gives null.
        replies.Enqueue(_ => File("<html/>", "text/html"));
        Assert.Null(await web.FileAsync("/reports/day.csv"));

        // A refused token is renewed once, as for the gateway.
        replies.Enqueue(_ => OpsHost.Status(HttpStatusCode.Unauthorized));
        // One FileAsync call uses three replies: the refusal, the renewal with new tokens, and the
        // retried download. The retry must carry the new access token.
        replies.Enqueue(_ => OpsHost.Tokens("A2", "R2"));
        replies.Enqueue(_ => File("x", "application/zip"));
        // An empty last segment falls back to download, so / with application/zip gives
        // download.zip.
        Assert.Equal("download.zip", (await web.FileAsync("/"))!.FileName);
        Assert.Equal(OpsHost.Access("A2"), host.Handler.Sent[^1].Bearer);

        // Redirects are answers for FetchAsync: where to go, or the file, or the page landed on.
        replies.Enqueue(_ => Redirect("https://console.platform.example/decks/view?id=4"));
        // A redirect to an absolute address on the console host is reported as its path and query
        // only.
        Assert.Equal(new OpsFetch(null, "/decks/view?id=4"), await web.FetchAsync("/decks/4/open"));
        replies.Enqueue(_ => Redirect("/signin"));
        Assert.Equal("/signin", (await web.FetchAsync("/decks/4/open")).GoTo);
        replies.Enqueue(_ => File("png", "image/png"));
        Assert.Equal("4.png", (await web.FetchAsync("/decks/4")).File!.FileName);
        // RequestMessage carries the address finally reached. Because it differs from the one
        // asked for, FetchAsync reports it as where to go.
        replies.Enqueue(_ => new HttpResponseMessage(HttpStatusCode.OK)
        {
            Content = new StringContent("<html/>", null, "text/html"),
            RequestMessage = new HttpRequestMessage(HttpMethod.Get, "https://console.platform.example/decks/list?page=2"),
        });
        Assert.Equal(new OpsFetch(null, "/decks/list?page=2"), await web.FetchAsync("/decks/4"));
        replies.Enqueue(_ => File("<html/>", "text/html"));
        Assert.Equal(new OpsFetch(null, null), await web.FetchAsync("/Decks/4/?x=1"));
        // Outside FetchAsync a redirect is a failure.
        replies.Enqueue(_ => Redirect("/elsewhere"));
        // FileAsync does not follow the redirect; it throws.
        await Assert.ThrowsAsync<OpsApiException>(() => web.FileAsync("/decks/4"));

        replies.Enqueue(_ => TestHandler.Json("""{"slides":3}"""));
        Assert.Equal("""{"slides":3}""", await web.JsonAsync("/decks/4.json"));
        // A 404 problem reply reads as no content, giving null rather than an exception.
        replies.Enqueue(_ => TestHandler.Json("""{"title":"Gone."}""", HttpStatusCode.NotFound, "application/problem+json"));
        Assert.Null(await web.JsonAsync("/decks/5.json"));
        // The problem's type field becomes the exception's Code.
        replies.Enqueue(_ => TestHandler.Json("""{"title":"Not yours.","type":"deck.forbidden"}""", HttpStatusCode.Forbidden, "application/problem+json"));
        Assert.Equal("deck.forbidden", (await Assert.ThrowsAsync<OpsApiException>(() => web.JsonAsync("/decks/6.json"))).Code);
        // A transport failure surfaces as an OpsApiException flagged IsOffline.
        replies.Enqueue(_ => throw new HttpRequestException("no route"));
        Assert.True((await Assert.ThrowsAsync<OpsApiException>(() => web.JsonAsync("/decks/6.json"))).IsOffline);
        // Every queued reply has been used, so no call made fewer requests than expected.
        Assert.Empty(replies);

        // Once the tokens are forgotten, the next call fails as signed out.
        await host.Get<OpsAuth>().ForgetAsync(null);
        Assert.True((await Assert.ThrowsAsync<OpsApiException>(() => web.JsonAsync("/decks/4.json"))).IsSignedOut);
    }
}
