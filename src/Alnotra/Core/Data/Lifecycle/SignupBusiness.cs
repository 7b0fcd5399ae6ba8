using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Lifecycle;

/// <summary>
/// The signup business step's input.
/// </summary>
public sealed record SignupBusiness(
    string LegalName,
    string TradeName,
    ConstitutionType? Constitution,
    string Gstin,
    string Pan,
    string BusinessEmail,
    string BusinessPhone,
    string AddressLine1,
    string AddressLine2,
    short? StateId,
    int? CityId,
    string PinCode,
    string BillingCurrency = null);
