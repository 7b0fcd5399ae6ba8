/*
 * Immutable onboarding input where only legal name, constitution type and state id are declared
 * non-nullable.
 */
namespace Alnotra.Core.Data.Tenancy;

using Alnotra.Core.Common.Enums;

public sealed record OnboardOrganisation(
    string LegalName,
    string? TradeName,
    ConstitutionType ConstitutionType,
    string? Gstin,
    string? Pan,
    string? Email,
    string? Phone,
    string? AddressLine1,
    string? AddressLine2,
    int? CityId,
    short StateId,
    string? PinCode);
