namespace Alnotra.Core.Data.Partners;

/// <summary>One customer organisation of a partner.</summary>
public sealed record PartnerCustomer(
    Guid OrganisationId,
    string Code,
    string Name,
    DateTime JoinedAtUtc,
    decimal Paid);
