/*
 * Immutable positional records carrying feature-flag, flag-tenant and tenant-override rows,
 * compared by value.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Admin.Services;

/// <summary>
/// ProductId and ProductCode are both nullable, so a flag row may belong to no product.
/// </summary>
public sealed record FlagRow(
    int Id, string Key, string Name, string Description,
    short? ProductId, string? ProductCode, FlagMode Mode, byte? RolloutPercent,
    bool IsKillSwitch, int Tenants, DateTime? UpdatedAtUtc);

public sealed record FlagTenantRow(Guid TenantId, string Slug, string DisplayName, string ProductCode);

/// <summary>
/// Kind is Temporary when the caller omits it, and Expired is stored as given rather than derived
/// from ExpiresAtUtc.
/// </summary>
public sealed record TenantOverrideRow(Guid Id, int FeatureId, string FeatureCode, string FeatureName,
    bool? IsEnabled, int? LimitValue, string? Reason, DateTime? ExpiresAtUtc, bool Expired, DateTime CreatedAtUtc, TenantOverrideKind Kind = TenantOverrideKind.Temporary);
