using Microsoft.AspNetCore.Http;

namespace Alnotra.Admin.Services;

/// <summary>Who is doing the inviting, the switching, the recording — read
/// from the staff member's claims. ``Is`` is the role gate.</summary>
public sealed record StaffActor(Guid UserId, string Name, string Role, string? IpAddress, string? UserAgent)
{
    /// <summary>
    /// Ordinal, so case must match exactly: "admin" fails Is("Admin").
    /// </summary>
    public bool Is(string role) => string.Equals(Role, role, StringComparison.Ordinal);

    /// <summary>
    /// Null when the role claim is missing or no subject claim parses as a Guid; "sub" wins over
    /// nameidentifier.
    /// </summary>
    public static StaffActor? From(HttpContext http)
    {
        var u = http.User;
        var role = ClaimsShim.FindFirstValue(u, "alnotra_staff_role");
        // exact claim names: TryParse maps null/unparseable to Guid.Empty
        // — testing the parse, not the Guid, gates on both
        if (role is null || !Guid.TryParse(
                ClaimsShim.FindFirstValue(u, "sub") ?? ClaimsShim.FindFirstValue(u,
                    "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier"),
                out var id))
            return null;
        // Empty when the header is absent; longer values keep their first 400 characters.
        var ua = http.Request.Headers.UserAgent.ToString();
        return new StaffActor(id, ClaimsShim.FindFirstValue(u, "name") ?? "Staff",
            role, http.Connection.RemoteIpAddress?.ToString(),
            ua.Length > 400 ? ua[..400] : ua);
    }
}
