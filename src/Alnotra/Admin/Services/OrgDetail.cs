/*
 * Carries one organisation's identifiers, optional tax and contact fields, status, signup source,
 * creation time and owner, together with read-only lists of its tenant and member rows.
 */
using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

public sealed record OrgDetail(
    Guid Id,
    string Code,
    string LegalName,
    string? TradeName,
    string? Gstin,
    string? Pan,
    string? Email,
    string? Phone,
    string? Address,
    string? City,
    string? State,
    string? PinCode,
    OrganisationStatus Status,
    SignupSource Source,
    DateTime CreatedAtUtc,
    Guid OwnerUserId,
    string OwnerName,
    IReadOnlyList<TenantRow> Tenants,
    IReadOnlyList<MemberRow> Members);
