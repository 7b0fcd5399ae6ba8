/*
 * Immutable record describing an API key for admin listing, with nullable last-use and revocation
 * timestamps.
 */
using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

public sealed record KeyRow(
    Guid Id,
    string Name,
    string Product,
    ApiClientType Type,
    string KeyPrefix,
    IReadOnlyList<string> Scopes,
    DateTime? LastUsedAtUtc,
    DateTime? RevokedAtUtc,
    DateTime CreatedAtUtc);
