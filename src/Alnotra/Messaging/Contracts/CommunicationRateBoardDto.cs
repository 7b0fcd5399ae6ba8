/*
 * Immutable record that gathers rates, unpriced rate keys, lookup lists of channels, categories
 * and unit kinds, and tenant options into one result.
 */
namespace Alnotra.Messaging.Contracts;

public sealed record CommunicationRateBoardDto(
    IReadOnlyList<CommunicationRateDto> Rates,
    IReadOnlyList<UnpricedRateKeyDto> Unpriced,
    IReadOnlyList<string> BillableChannels,
    IReadOnlyList<string> CategoryCodes,
    IReadOnlyList<string> UnitKinds,
    bool UnpricedMessagesAreRefused,
    IReadOnlyList<RateTenantOptionDto> Tenants);
