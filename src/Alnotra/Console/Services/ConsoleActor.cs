using System.Security.Claims;
using Microsoft.AspNetCore.Http;
using Alnotra.Console.Security;

namespace Alnotra.Console.Services;

/// <summary>
/// The acting console user, reconstructed from the sign-in claims. Building it once keeps
/// <c>userId</c>/<c>name</c>/<c>ipAddress</c> mutually consistent across mutating pages and audit rows.
/// </summary>
public sealed record ConsoleActor(
    Guid UserId, string Name, Guid OrganisationId, string Role, string? IpAddress, string? UserAgent)
{
    /// <summary>Null when there is no console identity — a stale cookie without the console
    /// claims. The caller decides what unauthenticated means.</summary>
    public static ConsoleActor? From(HttpContext http)
    {
        var user = http.User;
        // Any missing or unparsable console claim returns null rather than a partial actor.
        if (!Guid.TryParse(user.FindFirst("sub")?.Value, out var userId)) return null;
        if (!Guid.TryParse(user.FindFirst("alnotra_console_org")?.Value, out var organisationId)) return null;
        var role = user.FindFirst("alnotra_console_role")?.Value;
        if (role is null) return null;

        // An absent header gives an empty string, and longer agents are cut to their first 400
        // characters.
        var ua = http.Request.Headers.UserAgent.ToString();
        // A missing name claim becomes an empty string, never null.
        return new ConsoleActor(
            userId,
            user.FindFirst("name")?.Value ?? "",
            organisationId,
            role,
            http.Connection.RemoteIpAddress?.ToString(),
            ua.Length > 400 ? ua[..400] : ua);
    }

    public bool CanManage => ConsolePolicies.CanManage(Role);

    public bool IsOwner => Role == "owner";
}
