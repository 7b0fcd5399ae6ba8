/*
 * Immutable records for tenant search parameters and one recorded status transition.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Admin.Services;

/// <summary>
/// Defaults to page 1 with 25 rows per page; every filter and the sort start as null.
/// </summary>
public sealed record TenantQuery(
    string? Q = null,
    TenantStatus? Status = null,
    short? ProductId = null,
    int Page = 1,
    int PageSize = 25,
    string? Sort = null,
    TenantHealthBand? Band = null,
    TenantHealthState? Health = null,
    Guid? PartnerId = null);

/// <summary>
/// From is nullable, so a transition can be recorded with no prior status.
/// </summary>
public sealed record StatusChange(TenantStatus? From, TenantStatus To, string? Reason, DateTime AtUtc);
