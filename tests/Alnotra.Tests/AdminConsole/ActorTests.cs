/*
 * Checks how StaffActor and ConsoleActor are built from a request's claims, user agent and remote
 * address, and which claim sets make either one come back null. A local helper builds an
 * HttpContext whose principal carries the given claims. Each test then reads an actor from that
 * context and compares the whole record.
 */
using System.Net;
using System.Security.Claims;
using Alnotra.Admin.Services;
using Alnotra.Console.Services;
using Microsoft.AspNetCore.Http;

namespace Alnotra.Tests.AdminConsole;

public class ActorTests
{
    private static readonly Guid UserId = Guid.Parse("7d3c9a52-1a43-4b5e-9a61-0f2b1c6d8e90");
    private static readonly Guid OrgId = Guid.Parse("1b2c3d4e-5f60-4718-8293-a4b5c6d7e8f9");

    private static HttpContext Http(string userAgent, params (string Type, string Value)[] claims)
    {
        var http = new HttpContext(new HttpRequest(() => "/", () => null, "localhost"),
            new ClaimsPrincipal(new ClaimsIdentity(claims.Select(c => new Claim(c.Type, c.Value)), "test")), default);
        // An empty user agent leaves the header unset rather than set to empty.
        if (userAgent.Length > 0) http.Request.Headers.UserAgent = userAgent;
        return http;
    }

    [Fact]
    public void The_staff_actor_comes_from_the_staff_claims()
    {
        var http = Http(new string('a', 450), ("sub", UserId.ToString()), ("alnotra_staff_role", "support"), ("name", "Ravi"));
        http.Connection.RemoteIpAddress = IPAddress.Parse("10.0.0.7");
        var actor = StaffActor.From(http)!;
        // The 450-character user agent comes back cut to its first 400 characters, and the remote
        // address is kept in its text form.
        Assert.Equal(new StaffActor(UserId, "Ravi", "support", "10.0.0.7", new string('a', 400)), actor);
        Assert.True(actor.Is("support"));
        // Role matching is case-sensitive.
        Assert.False(actor.Is("Support"));

        const string nameId = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier";
        // With no sub claim, the nameidentifier claim supplies the user id, the name defaults to
        // Staff, a missing user agent reads as empty and a missing address reads as null.
        var fallback = StaffActor.From(Http("", (nameId, UserId.ToString()), ("alnotra_staff_role", "finance")))!;
        Assert.Equal((UserId, "Staff", "", (string?)null), (fallback.UserId, fallback.Name, fallback.UserAgent, fallback.IpAddress));
        // A sub that is not a GUID gives null, even with a valid nameidentifier present.
        Assert.Null(StaffActor.From(Http("", ("sub", "not-a-guid"), (nameId, UserId.ToString()), ("alnotra_staff_role", "sales"))));
        // No staff role claim means no actor.
        Assert.Null(StaffActor.From(Http("", ("sub", UserId.ToString()))));
    }

    [Fact]
    public void The_console_actor_needs_user_organisation_and_role()
    {
        var ok = ConsoleActor.From(Http("Edge", ("sub", UserId.ToString()), ("alnotra_console_org", OrgId.ToString()), ("alnotra_console_role", "admin")))!;
        // Without a name claim, the console actor's name is empty rather than Staff.
        Assert.Equal(new ConsoleActor(UserId, "", OrgId, "admin", null, "Edge"), ok);
        Assert.True(ok.CanManage);
        Assert.False(ok.IsOwner);

        var owner = ConsoleActor.From(Http("", ("sub", UserId.ToString()), ("alnotra_console_org", OrgId.ToString()), ("alnotra_console_role", "owner"), ("name", "Asha")))!;
        Assert.True(owner.IsOwner && owner.CanManage);
        Assert.Equal("Asha", owner.Name);

        // A missing organisation, an organisation that is not a GUID, or a missing role each gives
        // null.
        Assert.Null(ConsoleActor.From(Http("", ("sub", UserId.ToString()), ("alnotra_console_role", "owner"))));
        Assert.Null(ConsoleActor.From(Http("", ("sub", UserId.ToString()), ("alnotra_console_org", "x"), ("alnotra_console_role", "owner"))));
        Assert.Null(ConsoleActor.From(Http("", ("sub", UserId.ToString()), ("alnotra_console_org", OrgId.ToString()))));
    }
}
