/*
 * Immutable records holding flat values for user, session, attempt and MFA rows.
 */
using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

/// <summary>
/// LastLoginAtUtc is nullable, so a user with no recorded login can still be represented.
/// </summary>
public sealed record UserRow(Guid Id, string FullName, string? Phone, string? Email, UserType Type, UserStatus Status, bool Locked, DateTime? LastLoginAtUtc);
public sealed record SessionRow(Guid Id, string ClientId, string? Device, string? Ip, DateTime CreatedAtUtc, DateTime LastSeenAtUtc, DateTime ExpiresAtUtc);
public sealed record AttemptRow(DateTime AtUtc, string Method, string? Result, string? Ip, string? ClientId);
/// <summary>
/// LastUsedAtUtc may be null, while CreatedAtUtc cannot be.
/// </summary>
public sealed record MfaRow(string Method, bool Verified, DateTime? LastUsedAtUtc, DateTime CreatedAtUtc);
