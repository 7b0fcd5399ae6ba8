namespace Alnotra.Shared.Account;

/// <summary>
///   The outcome the client presents after a reset — who it was for, and what
///   resetting a password ended: every session and every device it was trusted on.
/// </summary>
public sealed record PasswordResetDone(Guid UserId,
                                       string? FullName,
                                       int SessionsRevoked,
                                       int TrustedDevicesRevoked);
