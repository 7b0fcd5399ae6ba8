/*
 * Immutable record describing one user's device, including an optional revocation time and reason.
 */
namespace Alnotra.Partner.Ui.Services;

public sealed record DeviceRow(
    Guid Id,
    Guid UserId,
    string Name,
    string? Platform,
    string? AppVersion,
    DateTime? LastSeenAtUtc,
    DateTime? RevokedAtUtc,
    string? RevokeReason);
