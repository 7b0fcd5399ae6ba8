using System;
using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Practices;

/// <summary>
/// Input for practice creation and profile updates. Captures the fields a
/// tax invoice needs up front, so compliant invoices can be issued from the start.
/// </summary>
/// <param name="LegalName">Registered business name on GST / MSME paperwork.</param>
/// <param name="TradeName">Customer-facing brand. Falls back to <paramref name="LegalName"/>.</param>
/// <param name="ConstitutionType">Proprietorship / Partnership / LLP / PrivateLimited / PublicLimited / HUF. Drives GST + audit obligations.</param>
/// <param name="Gstin">15-char GSTIN. Empty for unregistered practices.</param>
/// <param name="Pan">AAAAA9999A shape. Empty when constitution has no mandatory PAN.</param>
/// <param name="Email">Invoice-grade contact email.</param>
/// <param name="Phone">Primary contact line.</param>
/// <param name="AddressLine1">Street rows used in the tax-invoice header.</param>
/// <param name="AddressLine2">Optional second address row.</param>
/// <param name="StateId">State code (GST state for IGST/CGST-SGST determination).</param>
public sealed record PracticeBillingProfileInput(
    string LegalName,
    string? TradeName = null,
    ConstitutionType? ConstitutionType = null,
    string? Gstin = null,
    string? Pan = null,
    string? Email = null,
    string? Phone = null,
    string? AddressLine1 = null,
    string? AddressLine2 = null,
    int? CityId = null,
    short? StateId = null,
    string? PinCode = null);

/// <summary>
/// Read shape for a practice with its invoice-critical settings.
/// </summary>
public sealed record PracticeBillingProfile(
    Guid OrganisationId,
    string Code,
    string LegalName,
    string TradeName,
    string ConstitutionType,
    string Gstin,
    string Pan,
    string Email,
    string Phone,
    string AddressLine1,
    string AddressLine2,
    int? CityId,
    short StateId,
    string PinCode);

/// <summary>
/// Cycle → price entry for a plan.
/// </summary>
/// <param name="Cycle">Billing cycle code, e.g. "monthly" or "annual".</param>
/// <param name="Amount">Price for the cycle.</param>
public sealed record PracticePlanPrice(string Cycle, decimal Amount);
