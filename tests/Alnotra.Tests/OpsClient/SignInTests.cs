/*
 * Walks OpsAuth's native sign-in against a fake host: a password start, MFA verification,
 * workspace choice, and redeeming the final ticket at the token endpoint. It then checks what is
 * kept in the store and what sign-out clears. Each step posts JSON naming the client and a device
 * id that is created once and kept in the store, and each reply's status decides the next step.
 * The second test shows that refusals, an unreachable server and a missing ticket all surface as
 * OpsApiException with a code.
 */
using System.Net;
using System.Text.Json;
using Alnotra.Core.Auth.Client;
using Alnotra.Ops.Client;
using Alnotra.Ops.Contracts;
using Alnotra.Tests.AuthClient;

namespace Alnotra.Tests.OpsClient;

public class SignInTests
{
    [Fact]
    public async Task The_steps_end_in_a_redeemed_ticket_that_is_remembered()
    {
        var replies = new Queue<Func<HttpResponseMessage>>();
        using var host = new OpsHost((_, _) => replies.Dequeue()());
        var auth = host.Get<OpsAuth>();
        var reasons = new List<string?>();
        auth.Changed += reasons.Add;
        var tenant = Guid.NewGuid();

        replies.Enqueue(() => TestHandler.Json("""{"status":"mfa_required","transaction":"t1","mfa":{"methods":["totp"],"can_trust_device":true}}"""));
        // The identifier is trimmed, but the password is sent exactly as typed, spaces included.
        var mfa = await auth.StartPasswordAsync("  asha@example.test ", " pass word ");
        Assert.True(mfa.NeedsMfa);
        Assert.True(mfa.Mfa!.CanTrustDevice);
        var start = host.Handler.Sent[^1];
        Assert.Equal("https://id.platform.example/native/v1/signin/password", start.Uri.AbsoluteUri);
        using (var body = JsonDocument.Parse(start.Body))
        {
            var device = body.RootElement.GetProperty("device_id").GetString();
            // The device id is 48 lowercase hex characters, and it is written to the store on
            // first use.
            Assert.Matches("^[0-9a-f]{48}$", device);
            Assert.Equal(device, host.Store.Get("ops.device"));
            Assert.Equal("alnotra-partner-app", body.RootElement.GetProperty("client_id").GetString());
            Assert.Equal("Alnotra Partner on Test", body.RootElement.GetProperty("device_name").GetString());
            Assert.Equal("asha@example.test", body.RootElement.GetProperty("identifier").GetString());
            Assert.Equal(" pass word ", body.RootElement.GetProperty("password").GetString());
            // No tenant hint is sent when none is given.
            Assert.False(body.RootElement.TryGetProperty("tenant_hint", out _));
        }

        replies.Enqueue(() => TestHandler.Json($$"""{"status":"workspace_required","transaction":"t1","workspaces":[{"tenant_id":"{{tenant}}","tenant_name":"Asha Traders","organisation_name":"Asha","role_name":"Owner","status":"Active","can_enter":true}]}"""));
        var choose = await auth.VerifyMfaAsync("t1", " 123456 ", true);
        // The MFA code is trimmed, and the trust-device choice is passed through unchanged.
        Assert.Equal("""{"transaction":"t1","code":"123456","trust_device":true}""", host.Handler.Sent[^1].Body);
        Assert.Equal(tenant, Assert.Single(choose.Workspaces!).TenantId);

        replies.Enqueue(() => TestHandler.Json("""{"status":"ready","ticket":"tk-9"}"""));
        var ready = await auth.ChooseWorkspaceAsync("t1", tenant);
        Assert.True(ready.IsReady);
        Assert.Equal("https://id.platform.example/native/v1/signin/workspace", host.Handler.Sent[^1].Uri.AbsoluteUri);

        // The token reply carries the name and the user type, which fill Claims and IsStaff.
        replies.Enqueue(() => OpsHost.Tokens("Asha Rao", userType: "AlnotraStaff"));
        await auth.CompleteAsync(ready);
        var redeem = host.Handler.Sent[^1];
        Assert.Equal("https://id.platform.example/connect/token", redeem.Uri.AbsoluteUri);
        // Redemption is a form-encoded request with a custom grant type and the scope from
        // OpsAppOptions, with spaces written as '+'.
        Assert.Equal("grant_type=urn%3Aalnotra%3Agrant-type%3Anative&client_id=alnotra-partner-app&ticket=tk-9&scope="
            + Uri.EscapeDataString(new OpsAppOptions().Scope).Replace("%20", "+"), redeem.Body);
        Assert.True(auth.IsSignedIn);
        Assert.True(auth.IsStaff);
        Assert.Equal("Asha Rao", auth.Claims!.Name);
        // A successful sign-in fires Changed once, with null.
        Assert.Equal([null], reasons);

        // The next start reads the sign-in back, and the same device id.
        using (var next = new OpsHost((_, _) => TestHandler.Json("""{"status":"code_sent","transaction":"t2"}"""), host.Store))
        {
            var again = next.Get<OpsAuth>();
            // LoadAsync restores the claims from the shared store.
            await again.LoadAsync();
            Assert.Equal("Asha Rao", again.Claims!.Name);
            await again.StartOtpAsync("asha@example.test", "phone");
            using var body = JsonDocument.Parse(next.Handler.Sent[^1].Body);
            // The new host reuses the stored device id instead of making a new one.
            Assert.Equal(host.Store.Get("ops.device"), body.RootElement.GetProperty("device_id").GetString());
        }

        // Signing out tells Alnotra with the bearer, and forgets even when Alnotra is out of reach.
        replies.Enqueue(() => throw new HttpRequestException("down"));
        // The sign-out request throws, yet the local sign-in is still cleared.
        await auth.SignOutAsync();
        Assert.Equal("https://id.platform.example/native/v1/signout", host.Handler.Sent[^1].Uri.AbsoluteUri);
        Assert.Equal(OpsHost.Access("Asha Rao", "AlnotraStaff"), host.Handler.Sent[^1].Bearer);
        Assert.False(auth.IsSignedIn);
        Assert.Null(host.Store.Get("ops.auth"));
        Assert.Equal([null, null], reasons);
        // After sign-out, no access token is returned.
        Assert.Null(await auth.AccessTokenAsync());
    }

    [Fact]
    public async Task Refusals_and_an_unreachable_server_become_app_errors()
    {
        var replies = new Queue<Func<HttpResponseMessage>>();
        using var host = new OpsHost((_, _) => replies.Dequeue()());
        var auth = host.Get<OpsAuth>();

        replies.Enqueue(() => TestHandler.Json("""{"error":"invalid_grant","error_description":"That code is not right."}""", HttpStatusCode.BadRequest));
        var wrong = await Assert.ThrowsAsync<OpsApiException>(() => auth.VerifyOtpAsync("t1", "000000"));
        // An error body maps onto the exception: error_description becomes the message, error
        // becomes the code, and the HTTP status is kept.
        Assert.Equal(("That code is not right.", "invalid_grant", 400), (wrong.Message, wrong.Code, wrong.Status));

        replies.Enqueue(() => TestHandler.Json("""{"error":"unauthorized_client"}""", HttpStatusCode.BadRequest));
        var unknown = await Assert.ThrowsAsync<OpsApiException>(() => auth.CompleteAsync(new AlnotraNativeStep("ready", Ticket: "tk")));
        // For unauthorized_client the message says the app is not registered, and the user stays
        // signed out.
        Assert.Contains("not registered", unknown.Message);
        Assert.False(auth.IsSignedIn);

        replies.Enqueue(() => throw new HttpRequestException("no route"));
        // A network failure during a password reset sets IsOffline.
        Assert.True((await Assert.ThrowsAsync<OpsApiException>(() => auth.StartPasswordResetAsync("asha", "auto"))).IsOffline);

        var sent = host.Handler.Sent.Count;
        var noTicket = await Assert.ThrowsAsync<OpsApiException>(() => auth.CompleteAsync(new AlnotraNativeStep("ready")));
        // A ready step without a ticket fails as app.no_ticket before any request is made.
        Assert.Equal("app.no_ticket", noTicket.Code);
        Assert.Equal(sent, host.Handler.Sent.Count);
        // The queue is empty, so each enqueued reply was requested.
        Assert.Empty(replies);
    }
}
