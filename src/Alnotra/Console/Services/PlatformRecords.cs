/*
 * Immutable positional records carrying product, workspace, settings and onboarding data for the
 * console services; they hold values only, with record value equality.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Plans;

namespace Alnotra.Console.Services;

/// <summary>
/// Tagline is the only optional parameter and defaults to null when omitted.
/// </summary>
public sealed record ProductOption(
    short    Id,
    string   Code,
    string   Name,
    string   AppUrl,
    string?  Tagline = null);

public sealed record WorkspaceServices(
    Guid          TenantId,
    string        Name,
    string        ProductName,
    TenantStatus  Status,
    TenantAddOns  AddOns);

/// <summary>
/// Settings is exposed as a read-only list alongside the tenant's identifying names.
/// </summary>
public sealed record WorkspaceSettingsView(
    Guid                          TenantId,
    string                        Name,
    string                        ProductName,
    IReadOnlyList<ResolvedSetting> Settings);

/// <summary>
/// Org-setup payload — operator's org info.
/// </summary>
public sealed record OrganisationInput(
    string           LegalName,
    string?          TradeName,
    ConstitutionType ConstitutionType,
    string?          Gstin,
    string?          Pan,
    string?          Email,
    string?          Phone,
    string?          AddressLine1,
    string?          AddressLine2,
    int?             CityId,
    short            StateId,
    string?          PinCode);

/// <summary>
/// All three owner fields are non-nullable, unlike most organisation fields, so callers must supply
/// each.
/// </summary>
public sealed record OwnerInput(string FullName, string Phone, string Email);
