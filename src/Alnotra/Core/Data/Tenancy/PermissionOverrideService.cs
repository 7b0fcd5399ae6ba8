

namespace Alnotra.Core.Data.Tenancy;

/// <summary>One grant or denial held by a member, as reported to the caller.</summary>
/// <param name="Permission">The power's key.</param>
/// <param name="Name">The power's display name.</param>
/// <param name="Granted">True = grant; false = deny.</param>
/// <param name="Unit">Null = tenant-wide; otherwise the unit the row is scoped to.</param>
/// <param name="UnitName">The scoped unit's display name.</param>
/// <param name="Reason">Why the row was written.</param>
/// <param name="CreatedAtUtc">When the row was written.</param>
/// <param name="CreatedBy">Who wrote the row, when known.</param>
public sealed record PermissionOverrideView(
    string Permission, string Name, bool Granted, string? Unit, string? UnitName,
    string? Reason, DateTime CreatedAtUtc, Guid? CreatedBy);

/// <summary>One grant or denial as requested by the caller.</summary>
/// <param name="Permission">The power's key.</param>
/// <param name="Granted">True = grant; false = deny.</param>
/// <param name="Unit">Null = tenant-wide; otherwise the unit to scope the row to.</param>
/// <param name="Reason">Optional reason for the change.</param>
public sealed record PermissionOverrideInput(string Permission, bool Granted, string? Unit = null, string? Reason = null);

/// <summary>A member's grants and denials within one tenant.</summary>
public sealed record MemberPermissionOverridesView(
    Guid TenantId, Guid UserId, IReadOnlyList<PermissionOverrideView> Overrides);

/// <summary>
/// Limits and the grant shape for editing a member's grants within a tenant.
/// </summary>
public sealed class PermissionOverrideService
{
    /// <summary>Upper bound on overrides per member — a guard, generous for real governance.</summary>
    public const int MaxOverrides = 200;

    /// <summary>Reason stamped on each row — a membership grant change is a "permissions" event.</summary>
    public const string ChangedReason = "permissions";

    /// <summary>
    /// One power to grant — a pair invariant: the row is unit-scoped exactly
    /// when <see cref="UnitId"/> carries a unit.
    /// </summary>
    /// <param name="MembershipId">The member's membership.</param>
    /// <param name="PermissionId">The power to grant.</param>
    /// <param name="UnitId">Null = tenant-wide; a unit scopes the grant.</param>
    /// <param name="IsGranted">True = grant; false = deny.</param>
    public sealed record PowerOverride(Guid MembershipId, int PermissionId, Guid? UnitId, bool IsGranted);
}
