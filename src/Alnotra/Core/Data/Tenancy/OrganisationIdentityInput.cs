namespace Alnotra.Core.Data.Tenancy;

/// The organisation identity a registration or profile change carries:
/// legal and trade name, GST, PAN, and the address — one or two lines,
/// a city reference, a state reference, a PIN.
public sealed record OrganisationIdentityInput(
    string? LegalName,
    string? TradeName,
    string? Gstin,
    string? Pan,
    string? AddressLine1,
    string? AddressLine2,
    short?  StateId,
    int?    CityId,
    string? PinCode);
