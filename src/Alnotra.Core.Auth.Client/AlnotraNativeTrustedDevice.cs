namespace Alnotra.Core.Auth.Client;

/// <summary>
/// Represents a trusted mobile device that is still allowed to refresh for the current user.
/// </summary>
/// <param name="Id">The trusted device identifier.</param>
/// <param name="Name">The device label.</param>
/// <param name="CreatedAtUtc">When the trusted device session was issued.</param>
/// <param name="ExpiresAtUtc">When the current refresh session expires.</param>
/// <param name="LastUsedAtUtc">When the current refresh session was last used, when recorded.</param>
/// <param name="IsCurrent">Whether this device row matches the calling client refresh session.</param>
public sealed record AlnotraNativeTrustedDevice(
    Guid Id,
    string Name,
    DateTime CreatedAtUtc,
    DateTime ExpiresAtUtc,
    DateTime? LastUsedAtUtc,
    bool IsCurrent);
