/*
 * Immutable record bundling a tenant's identity, product, status, organisation, owner, lifecycle
 * times, counts and status history.
 */
using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

/// <summary>
/// AppBaseUrl is the only parameter with a default (null), so constructors may omit it; History is
/// exposed read-only.
/// </summary>
public sealed record TenantHeader(
    Guid Id,
    string DisplayName,
    string Slug,
    short ProductId,
    string ProductCode,
    string ProductName,
    TenantStatus Status,
    SuspendReason? SuspendReason,
    ProvisioningState Provisioning,
    Guid OrganisationId,
    string OrganisationCode,
    string OrganisationName,
    Guid OwnerUserId,
    string OwnerName,
    string OwnerPhone,
    string OwnerEmail,
    DateTime CreatedAtUtc,
    DateTime? TrialEndsAtUtc,
    DateTime? ActivatedAtUtc,
    DateTime? SuspendedAtUtc,
    DateTime? CancelledAtUtc,
    string ProductRef,
    int UserCount,
    int Messages30Days,
    IReadOnlyList<StatusChange> History,
    string? AppBaseUrl = null);
