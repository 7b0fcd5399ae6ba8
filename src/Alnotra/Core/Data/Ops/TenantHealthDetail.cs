/*
 * Immutable positional record that bundles one tenant's identity, organisation, status, health
 * score, billing, limit, partner and activity figures into one value.
 */
namespace Alnotra.Core.Data.Ops;

/// <summary>
/// LimitDetail is the only parameter with a default, so callers may leave it out and it stays null.
/// </summary>
public sealed record TenantHealthDetail(
    Guid TenantId,
    string Tenant,
    string Slug,
    string? Product,
    Guid OrganisationId,
    string Organisation,
    Alnotra.Core.Common.Enums.TenantStatus Status,
    DateTime CreatedAtUtc,
    Alnotra.Core.Data.Entities.TenantHealthScore Score,
    string? Plan,
    decimal Mrr,
    decimal Owed,
    int OverdueInvoices,
    DateOnly? OldestOverdue,
    int OverLimits,
    string? Partner,
    int? Activation,
    DateTime? LastActivityUtc,
    decimal Activity30d,
    int? DaysSinceActivity,
    string? LimitDetail = null);
