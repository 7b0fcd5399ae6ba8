#nullable enable
using Alnotra.Admin.Services;
using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

/// <summary>A tenant (or org/api) the login identity belongs to — the UI bundles these together.</summary>
public sealed record MembershipRow(
    string Organisation, Guid? OrganisationId, string Tenant, Guid? TenantId,
    string Role, bool IsOwner, MembershipStatus Status);

/// <summary>
/// Everything the detail view needs in one shot — the login row plus, for Staff, the resolved name,
/// their memberships and the attempt history.
/// </summary>
public sealed record UserDetail(
    Guid Id, string FullName, string? Phone, bool PhoneConfirmed, string? Email, bool EmailConfirmed,
    UserType Type, UserStatus Status, bool Locked, DateTimeOffset? LockoutEnd, int FailedCount, bool HasPassword,
    DateTime? PasswordChangedAtUtc, DateTime? LastLoginAtUtc, DateTime CreatedAtUtc, string? StaffRole,
    IReadOnlyList<MembershipRow> Memberships, IReadOnlyList<SessionRow> Sessions, IReadOnlyList<AttemptRow> Attempts, IReadOnlyList<MfaRow> Mfa);
