/*
 * Drives OpsGatewayClient through a fake OpsHost whose handler answers token requests and hands
 * out queued replies, so each test's enqueue order is the order the calls use them. A call posts
 * its arguments as a JSON array to q/ for a query or c/ for a command. The host comes from the
 * session's side, and organisation calls add the organisation header. Every failure surfaces as
 * OpsApiException with a code, a status and offline, forbidden or signed-out flags. The token test
 * shows OpsAuth renewing once on a 401 or near expiry, and ending the sign-in when the renewal or
 * the retried call is refused.
 */
using System.Net;
using Alnotra.Admin.Services;
using Alnotra.Ops.Client;
using Alnotra.Ops.Contracts;
using Alnotra.Tests.AuthClient;

namespace Alnotra.Tests.OpsClient;

public class GatewayTests
{
    /// <summary>
    /// The lowercase JSON keys in the replies must map onto these properties.
    /// </summary>
    public sealed record Prospect(string Name, int Visits);

    /// <summary>
    /// Token requests are recognised by path, so in the first two tests sign-in never uses up a
    /// queued reply.
    /// </summary>
    static bool IsToken(HttpRequestMessage r) => r.RequestUri!.AbsolutePath == "/connect/token";

    [Fact]
    public async Task A_call_posts_its_arguments_to_the_sides_host_and_reads_each_kind_of_answer()
    {
        var replies = new Queue<Func<HttpResponseMessage>>();
        using var host = new OpsHost((r, _) => IsToken(r) ? OpsHost.Tokens("A1") : replies.Dequeue()());
        await host.SignInAsync();
        var session = host.Get<OpsSession>();
        var org = Guid.NewGuid();
        session.Use(OpsSide.Organisation);
        session.UseOrganisation(org);
        var gateway = host.Get<IOpsGateway>();
        var client = host.Get<OpsGatewayClient>();
        // The interface and the concrete client are one instance, so the client's events follow
        // calls made through the gateway.
        Assert.Same(client, gateway);
        var busy = new List<bool>();
        // Recording IsBusy each time BusyChanged fires lets the test check that every call raises
        // busy and then clears it.
        client.BusyChanged += () => busy.Add(client.IsBusy);

        replies.Enqueue(() => TestHandler.Json("""{"name":"Asha Traders","visits":3}"""));
        // The slash in the method name must be percent-encoded into a single path segment, and the
        // arguments go as a JSON array in the body.
        Assert.Equal(new Prospect("Asha Traders", 3), await gateway.CallAsync<Prospect>("partner.prospects/get", false, ["a b", 3]));
        var sent = host.Handler.Sent[^1];
        Assert.Equal(HttpMethod.Post, sent.Method);
        Assert.Equal("https://console.platform.example/app/v1/q/partner.prospects%2Fget", sent.Uri.AbsoluteUri);
        Assert.Equal("""["a b",3]""", sent.Body);
        Assert.Equal(OpsHost.Access("A1"), sent.Bearer);
        Assert.Equal(org.ToString(), Assert.Single(sent.Headers.GetValues("X-Alnotra-Org")));
        Assert.Equal([true, false], busy);

        // 204 and an empty body are the default; commands go to c/; the staff side to its own host without a tenant.
        replies.Enqueue(() => OpsHost.Status(HttpStatusCode.NoContent));
        Assert.Null(await gateway.CallAsync<Prospect>("partner.prospects.save", true, null));
        Assert.Equal("https://console.platform.example/app/v1/c/partner.prospects.save", host.Handler.Sent[^1].Uri.AbsoluteUri);
        // A null argument list is sent as the JSON literal null, not as an empty array.
        Assert.Equal("null", host.Handler.Sent[^1].Body);
        session.Use(OpsSide.Canvas);
        replies.Enqueue(() => TestHandler.Json(""));
        // An empty 200 body also decodes to the default, which is 0 for int.
        Assert.Equal(0, await gateway.CallAsync<int>("Staff.CountAsync", false, []));
        Assert.Equal("https://admin.platform.example/app/v1/q/Staff.CountAsync", host.Handler.Sent[^1].Uri.AbsoluteUri);
        Assert.False(host.Handler.Sent[^1].Headers.Contains("X-Alnotra-Org"));

        // problem+json gives the server's words and code; a URL type is no code; 5xx without one is a fault.
        replies.Enqueue(() => TestHandler.Json("""{"title":"That prospect already exists.","type":"partner.duplicate"}""", HttpStatusCode.Conflict, "application/problem+json"));
        // RunAsync, the call that returns no result, fails in the same way as CallAsync.
        var duplicate = await Assert.ThrowsAsync<OpsApiException>(() => gateway.RunAsync("partner.prospects.add", true, ["x"]));
        Assert.Equal(("That prospect already exists.", "partner.duplicate", 409), (duplicate.Message, duplicate.Code, duplicate.Status));
        replies.Enqueue(() => TestHandler.Json("""{"title":"Nope.","type":"https://example.test/problems/x"}""", HttpStatusCode.Forbidden, "application/problem+json"));
        var forbidden = await Assert.ThrowsAsync<OpsApiException>(() => gateway.CallAsync<int>("x", false, []));
        // A problem type that is a URL is not taken as a code, and a 403 sets IsForbidden.
        Assert.Equal(("Nope.", (string?)null, true), (forbidden.Message, forbidden.Code, forbidden.IsForbidden));
        replies.Enqueue(() => TestHandler.Json("<html>oops</html>", HttpStatusCode.BadGateway, "text/html"));
        var fault = await Assert.ThrowsAsync<OpsApiException>(() => gateway.CallAsync<int>("x", false, []));
        // A 5xx reply with a non-JSON body becomes app.fault and keeps the HTTP status.
        Assert.Equal(("app.fault", 502), (fault.Code, fault.Status));
        replies.Enqueue(() => TestHandler.Json("not json"));
        // A 200 reply whose body isn't valid JSON is also reported as app.fault.
        Assert.Equal("app.fault", (await Assert.ThrowsAsync<OpsApiException>(() => gateway.CallAsync<Prospect>("x", false, []))).Code);

        // Offline: told apart from an answer, and reachability follows the wire.
        var reach = 0;
        client.ReachabilityChanged += () => reach++;
        // The handler throws a network exception, and the client turns it into an offline error
        // with status 0 instead of letting it escape.
        replies.Enqueue(() => throw new HttpRequestException("no route"));
        var offline = await Assert.ThrowsAsync<OpsApiException>(() => gateway.CallAsync<int>("x", false, []));
        Assert.True(offline.IsOffline);
        Assert.Equal(0, offline.Status);
        Assert.False(client.IsReachable);
        replies.Enqueue(() => TestHandler.Json("7"));
        Assert.Equal(7, await gateway.CallAsync<int>("x", false, []));
        Assert.True(client.IsReachable);
        // Two reachability changes fired: one when the request failed and one when the next call
        // succeeded.
        Assert.Equal(2, reach);
        // IsBusy is cleared after failing calls too, so the raised and cleared events always pair
        // up.
        Assert.Equal(0, busy.Count % 2);
        Assert.False(client.IsBusy);
    }

    [Fact]
    public async Task Replies_holding_read_only_sets_decode_through_the_typed_proxies()
    {
        var replies = new Queue<Func<HttpResponseMessage>>();
        using var host = new OpsHost((r, _) => IsToken(r) ? OpsHost.Tokens("A1") : replies.Dequeue()());
        await host.SignInAsync();
        var role = Guid.NewGuid();

        replies.Enqueue(() => TestHandler.Json("""{"legalName":"Alnotra","fromSettings":["gstin","pan","gstin"]}"""));
        var profile = await host.Get<TaxAdmin>().ProfileAsync(CancellationToken.None);
        // A set that arrives with a duplicate decodes into its distinct values.
        Assert.True(profile.FromSettings.SetEquals(["gstin", "pan"]));

        // Tuple entries arrive as objects with item1 and item2 and decode into (Guid, string)
        // pairs.
        replies.Enqueue(() => TestHandler.Json($$"""{"capabilities":[],"roles":[],"granted":[{"item1":"{{role}}","item2":"partner.approve"}]}"""));
        // Resolved from the host, this service answers from the queued reply, so it goes through
        // the gateway.
        var matrix = await host.Get<Core.Data.Ops.StaffCapabilityService>().MatrixAsync();
        Assert.Contains((role, "partner.approve"), matrix.Granted);
    }

    [Fact]
    public async Task A_refused_token_is_renewed_once_and_the_call_retried()
    {
        var replies = new Queue<Func<HttpResponseMessage>>();
        // Here every request uses the queue, token requests included, so the refreshes show up in
        // order.
        using var host = new OpsHost((_, _) => replies.Dequeue()());
        replies.Enqueue(() => OpsHost.Tokens("A1", "R1"));
        await host.SignInAsync();
        var gateway = host.Get<IOpsGateway>();
        var auth = host.Get<OpsAuth>();
        var reasons = new List<string?>();
        auth.Changed += reasons.Add;

        replies.Enqueue(() => OpsHost.Status(HttpStatusCode.Unauthorized));
        replies.Enqueue(() => OpsHost.Tokens("A2", "R2"));
        replies.Enqueue(() => TestHandler.Json("5"));
        // The sequence is a 401, then a refresh with R1, then a retry carrying A2. The retry
        // resends the same body.
        Assert.Equal(5, await gateway.CallAsync<int>("partner.count", false, []));
        var sent = host.Handler.Sent.TakeLast(3).ToList();
        Assert.Equal(OpsHost.Access("A1"), sent[0].Bearer);
        Assert.Equal("grant_type=refresh_token&client_id=alnotra-partner-app&refresh_token=R1", sent[1].Body);
        Assert.Equal(OpsHost.Access("A2"), sent[2].Bearer);
        Assert.Equal(sent[0].Body, sent[2].Body);

        // The renewed tokens are what the next start remembers.
        using (var again = new OpsHost((_, _) => throw new InvalidOperationException(), host.Store))
            Assert.Equal(OpsHost.Access("A2"), await again.Get<OpsAuth>().AccessTokenAsync());

        // A token close to expiry is renewed before the call goes out.
        replies.Enqueue(() => OpsHost.Tokens("A3", "R3", expiresIn: 30));
        // A 30-second lifetime counts as close to expiry, so the next call refreshes before it is
        // sent.
        await host.SignInAsync();
        replies.Enqueue(() => OpsHost.Tokens("A4", "R4"));
        replies.Enqueue(() => TestHandler.Json("7"));
        Assert.Equal(7, await gateway.CallAsync<int>("partner.count", false, []));
        // Sent[^2] is the refresh and Sent[^1] is the call, so no call went out with A3.
        Assert.Equal("grant_type=refresh_token&client_id=alnotra-partner-app&refresh_token=R3", host.Handler.Sent[^2].Body);
        Assert.Equal(OpsHost.Access("A4"), host.Handler.Sent[^1].Bearer);

        // Refused again after renewal: the sign-in ends with the server's reason.
        replies.Enqueue(() => OpsHost.Status(HttpStatusCode.Unauthorized));
        replies.Enqueue(() => OpsHost.Tokens("A5", "R5"));
        replies.Enqueue(() => TestHandler.Json("""{"title":"This account is suspended."}""", HttpStatusCode.Unauthorized, "application/problem+json"));
        // The retried call is refused again, so no second refresh is tried. The sign-in ends with
        // the problem title as its reason, and the stored tokens are removed.
        var suspended = await Assert.ThrowsAsync<OpsApiException>(() => gateway.CallAsync<int>("partner.count", false, []));
        Assert.Equal("This account is suspended.", suspended.Message);
        Assert.False(auth.IsSignedIn);
        Assert.Equal("This account is suspended.", auth.LastSignOutReason);
        Assert.Null(host.Store.Get("ops.auth"));

        // A refused renewal ends the sign-in too; signed out, no call leaves.
        replies.Enqueue(() => OpsHost.Tokens("A6", "R6"));
        await host.SignInAsync();
        replies.Enqueue(() => OpsHost.Status(HttpStatusCode.Unauthorized));
        replies.Enqueue(() => TestHandler.Json("""{"error":"invalid_grant","error_description":"revoked"}""", HttpStatusCode.BadRequest));
        var ended = await Assert.ThrowsAsync<OpsApiException>(() => gateway.RunAsync("partner.save", true, []));
        // A refresh refused with invalid_grant becomes app.signed_out with status 401, and the
        // reason quotes the error description.
        Assert.Equal(("app.signed_out", 401), (ended.Code, ended.Status));
        Assert.Equal("Your sign-in has ended (revoked). Please sign in again.", auth.LastSignOutReason);
        var count = host.Handler.Sent.Count;
        // Once signed out, a call fails before any request is sent.
        Assert.True((await Assert.ThrowsAsync<OpsApiException>(() => gateway.RunAsync("partner.save", true, []))).IsSignedOut);
        Assert.Equal(count, host.Handler.Sent.Count);
        // Changed passes null on each sign-in and the reason on each sign-out, in the order they
        // happened.
        Assert.Equal([null, "This account is suspended.", null, "Your sign-in has ended (revoked). Please sign in again."], reasons);
        // The queue is empty, so every enqueued reply was requested.
        Assert.Empty(replies);
    }
}
