/*
 * Immutable, value-equal records: an organisation profile, tenant-status history rows, a workspace
 * drill-down that embeds those rows, and person rows with access lists.
 */
using Alnotra.Core.Common.Enums;

namespace Alnotra.Console.Services;

public sealed record OrgProfile(Guid Id, string Code, string LegalName, string TradeName,
    ConstitutionType Constitution, string? Gstin, string? Pan, string? Email, string? Phone,
    string? AddressLine1, string? AddressLine2, int? CityId, short StateId, string? PinCode, DateTime CreatedAtUtc);

/// <summary>
/// From is nullable, so a row can record a status entered with no earlier status.
/// </summary>
public sealed record HistoryRow(TenantStatus? From, TenantStatus To, string? Reason, DateTime AtUtc);

// The per-workspace drill-down.
public sealed record WorkspaceDetail(WorkspaceTile Tile, int? CityId, int? Size, string? TimeZone, string? Locale,
    IReadOnlyList<HistoryRow> History);

/// <summary>
/// Access holds the person's access entries as a read-only list.
/// </summary>
public sealed record PersonRow(Guid UserId, string FullName, string? Phone, string? Email, bool IsOwner,
    bool HasAuthenticator, UserStatus Status, DateTime? LastLoginAtUtc, IReadOnlyList<PersonAccess> Access);
