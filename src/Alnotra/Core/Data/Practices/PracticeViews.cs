namespace Alnotra.Core.Data.Practices;

/// <summary>Projection of a practice for the API. Enum-backed values such as the constitution and the status are carried
/// as their <c>string</c> constants, so the wire form (e.g. the practice-status constant <c>active</c>) stays a string.
/// <see cref="MyRole"/> is the calling actor's own role: populated when listing their practices, otherwise null.</summary>
public sealed record PracticeView(Guid Id, string Code, string Name, string Constitution, string? Frn, string? IcaiMembershipNo,
    string? Pan, string? Gstin, string? AddressLine1, string? AddressLine2, string? City, short? StateId, string? PinCode,
    string? LogoUrl, string? ContactPhone, string? ContactEmail, bool Verified, DateTime? VerifiedAtUtc,
    bool EveryoneSeesEveryClient, string Status, DateTime CreatedAtUtc, string? MyRole);

/// <summary>Public firm-discovery projection: only the fields that are safe to show a visitor (no FRN, PAN, GSTIN, contact
/// details, address or status).</summary>
public sealed record PracticeLookup(string Name, string? City, bool Verified);

/// <summary>One row of a practice's team list: the member joined to their user. The member's role is carried as its
/// string constant.</summary>
public sealed record PracticeMemberView(Guid UserId, string Name, string Phone, string? Email, string Role, string Status,
    DateTime JoinedAtUtc);
