/*
 * Checks the auth client's token handling: reading claims from an access token's payload, and
 * using the refresh-token grant against the token endpoint, including how refused and failed
 * refreshes surface. Each HTTP test feeds canned replies from a queue through a handler that
 * records what was sent, so each RefreshAsync call consumes exactly one reply.
 */
using System.Net;
using Alnotra.Core.Auth.Client;

namespace Alnotra.Tests.AuthClient;

public class AuthClientTests
{
    [Fact]
    public void Access_token_claims_are_read_from_the_payload()
    {
        var user = Guid.NewGuid();
        var tenant = Guid.NewGuid();
        // Role is a JSON array here, and the first entry is taken. assist_permissions splits on
        // whitespace, dropping the empty entry between the two spaces, and exp is Unix seconds
        // read as a UTC time.
        var claims = AlnotraTokenClaims.Read(TestHandler.Jwt($$"""
            {"sub":"{{user}}","tenant_id":"{{tenant}}","name":"Asha Rao","phone_number":"+919800000001",
             "email":"asha@example.test","role":["PartnerOwner","Sales"],"user_type":"customer",
             "exp":1900000000,"assist_permissions":"read  write"}
            """));

        Assert.Equal(user, claims.UserId);
        Assert.Equal(tenant, claims.TenantId);
        Assert.Equal("Asha Rao", claims.Name);
        Assert.Equal("+919800000001", claims.Phone);
        Assert.Equal("asha@example.test", claims.Email);
        Assert.Equal("PartnerOwner", claims.Role);
        Assert.True(claims.IsCustomer);
        Assert.False(claims.IsStaff);
        Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(1900000000).UtcDateTime, claims.ExpiresAtUtc);
        Assert.Equal(["read", "write"], claims.AssistPermissions);

        // A user_type of AlnotraStaff marks staff; a sub that is not a GUID and a missing exp both
        // read as null.
        var staff = AlnotraTokenClaims.Read(TestHandler.Jwt("""{"sub":"not-a-guid","user_type":"AlnotraStaff"}"""));
        Assert.True(staff.IsStaff);
        Assert.Null(staff.UserId);
        Assert.Null(staff.ExpiresAtUtc);

        // Blank, two-part, undecodable and non-JSON tokens all read as no claims.
        foreach (var bad in new[] { null, " ", "a.b", "a.!!!.c", "e30." + "bm90IGpzb24" + ".s" })
        {
            var empty = AlnotraTokenClaims.Read(bad);
            Assert.Null(empty.UserId);
            Assert.Null(empty.UserType);
            Assert.False(empty.IsStaff || empty.IsCustomer);
        }
    }

    [Fact]
    public async Task Refresh_posts_the_refresh_grant_and_reads_the_tokens()
    {
        var replies = new Queue<string>([
            """{"access_token":"A2","refresh_token":"R2","expires_in":900,"scope":"openid"}""",
            """{"access_token":"A3","expires_in":0}""",
        ]);
        var handler = new TestHandler((_, _) => TestHandler.Json(replies.Dequeue()));
        var client = new AlnotraAuthClient(new HttpClient(handler),
            new AlnotraAuthClientOptions { Authority = "https://id.example.test/auth", ClientId = "alnotra-partner-app" });

        // The time is taken before the call as the lower bound and after it as the upper, so the
        // 900-second expiry falls between them whatever the call's duration.
        var before = DateTime.UtcNow;
        var tokens = await client.RefreshAsync("R1");

        var sent = Assert.Single(handler.Sent);
        Assert.Equal(HttpMethod.Post, sent.Method);
        // The token path is appended to the authority's own path, which is kept.
        Assert.Equal("https://id.example.test/auth/connect/token", sent.Uri.ToString());
        // The form body carries grant type, client id and refresh token, in that order.
        Assert.Equal("grant_type=refresh_token&client_id=alnotra-partner-app&refresh_token=R1", sent.Body);
        Assert.Equal(("A2", "R2", "openid"), (tokens.AccessToken, tokens.RefreshToken, tokens.Scope));
        Assert.InRange(tokens.ExpiresAtUtc, before.AddSeconds(900), DateTime.UtcNow.AddSeconds(900));
        Assert.False(tokens.ExpiresWithin(TimeSpan.FromMinutes(1)));
        Assert.True(tokens.ExpiresWithin(TimeSpan.FromMinutes(16)));

        // No new refresh token keeps the one spent; no lifetime counts as an hour.
        var again = await client.RefreshAsync("R2");
        Assert.Equal(("A3", "R2"), (again.AccessToken, again.RefreshToken));
        Assert.True(again.ExpiresAtUtc > DateTime.UtcNow.AddMinutes(59));
    }

    [Fact]
    public async Task Refused_refresh_is_a_sign_in_exception_and_a_server_fault_is_not()
    {
        var replies = new Queue<HttpResponseMessage>([
            TestHandler.Json("""{"error":"invalid_grant","error_description":"The refresh token has expired."}""", HttpStatusCode.BadRequest),
            TestHandler.Json("not json", HttpStatusCode.Unauthorized, "text/plain"),
            TestHandler.Json("""{"error":"slow_down"}""", HttpStatusCode.BadRequest),
            TestHandler.Json("{}", HttpStatusCode.BadGateway),
            TestHandler.Json("""{"refresh_token":"R9"}"""),
        ]);
        var client = new AlnotraAuthClient(new HttpClient(new TestHandler((_, _) => replies.Dequeue())),
            new AlnotraAuthClientOptions { Authority = "https://id.example.test/", ClientId = "app" });

        // A 400 invalid_grant keeps the server's error and description and requires signing in
        // again.
        var expired = await Assert.ThrowsAsync<AlnotraSignInException>(() => client.RefreshAsync("R1"));
        Assert.Equal(("invalid_grant", "The refresh token has expired.", true), (expired.Error, expired.Description, expired.MustSignInAgain));

        // A 401 whose body is not JSON is still reported as invalid_grant.
        var unreadable = await Assert.ThrowsAsync<AlnotraSignInException>(() => client.RefreshAsync("R1"));
        Assert.Equal("invalid_grant", unreadable.Error);

        // A 400 with another error code stays a sign-in exception but does not force a new
        // sign-in.
        var slow = await Assert.ThrowsAsync<AlnotraSignInException>(() => client.RefreshAsync("R1"));
        Assert.False(slow.MustSignInAgain);

        // A 502 is not a sign-in refusal; it surfaces as HttpRequestException carrying the status.
        var fault = await Assert.ThrowsAsync<HttpRequestException>(() => client.RefreshAsync("R1"));
        Assert.Equal(HttpStatusCode.BadGateway, fault.StatusCode);

        // A success reply with no access token is refused as invalid_response.
        var empty = await Assert.ThrowsAsync<AlnotraSignInException>(() => client.RefreshAsync("R1"));
        Assert.Equal("invalid_response", empty.Error);
        // Every queued reply was used, one per call.
        Assert.Empty(replies);
    }
}
