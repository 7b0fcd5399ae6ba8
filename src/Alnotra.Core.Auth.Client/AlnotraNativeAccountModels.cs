using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Alnotra.Core.Auth.Client;

/// <summary>
/// The resolved state of an invitation: the workspace, the role offered and the
/// masked destination it was sent to.
/// </summary>
public sealed record AlnotraNativeInvitation(
    string Status,
    string? OrganisationName,
    string? WorkspaceName,
    string? ProductName,
    string? RoleName,
    string? InvitedName,
    string? MaskedDestination,
    string? Destination,
    DateTime ExpiresAtUtc,
    bool HasAccount,
    string? Problem,
    Guid? TenantId);

/// <summary>
/// Outcome of accepting an invitation — where the person landed. Any of these
/// may be absent.
/// </summary>
public sealed record AlnotraAcceptedInvitation(
    Guid? TenantId,
    string? WorkspaceName,
    string? OrganisationName,
    string? RoleName);

/// <summary>The signed-in user. Email may be null for a phone-only account.</summary>
public sealed record AlnotraNativeMe(
    Guid UserId,
    string? FullName,
    string? Phone,
    string? Email,
    bool HasPassword,
    bool HasAuthenticator,
    bool MfaMandatory,
    int? RecoveryCodesLeft,
    string? Language);

/// <summary>One sign-in device.</summary>
public sealed record AlnotraNativeSession(
    Guid Id,
    string? Device,
    string? ClientId,
    string? Product,
    string? IpAddress,
    DateTime CreatedAtUtc,
    DateTime LastSeenAtUtc,
    bool IsCurrent);
