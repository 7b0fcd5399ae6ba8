/*
 * Holds the inputs for an assisted onboarding in one immutable positional record: organisation
 * identity, contact and address, owner, workspace, plan, billing and invitation choices, compared
 * by value.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Lifecycle;

/// <summary>
/// Only Mode and SendInvitation must be given a value; every other field may be null, and the last
/// five default to null so callers can leave them out.
/// </summary>
public sealed record AssistedOnboardingInput(
    string? LegalName,
    string? TradeName,
    ConstitutionType? Constitution,
    string? Gstin,
    string? Pan,
    string? Email,
    string? Phone,
    string? AddressLine1,
    string? AddressLine2,
    short? StateId,
    int? CityId,
    string? PinCode,
    string? OwnerName,
    string? OwnerPhone,
    string? OwnerEmail,
    short? ProductId,
    string? WorkspaceName,
    string? Slug,
    int? Size,
    int? PlanId,
    BillingCycle? Cycle,
    StartMode Mode,
    string? CouponCode,
    Guid? PartnerId,
    Guid? LeadCaseId,
    bool SendInvitation,
    string? HandoverNote,
    Guid? OrganisationId = null,
    string? TimeZone = null,
    string? Locale = null,
    string? BillingCurrency = null,
    string? BillingCountry = null);
