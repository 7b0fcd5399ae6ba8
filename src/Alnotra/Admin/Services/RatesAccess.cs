/*
 * Two immutable records carry rates: a form's inputs, and a board bundled with its rates and
 * tenant options.
 */
namespace Alnotra.Admin.Services;

using Alnotra.Messaging.Contracts;

/// <summary>
/// Every field, Price and From included, is held as a string.
/// </summary>
public sealed record RateForm(string AppliesTo, string Channel, string Category, string Provider, string UnitKind, string Price, string From);
public sealed record RatesView(CommunicationRateBoardDto Board, IReadOnlyList<CommunicationRateDto> Rates, IReadOnlyList<RateTenantOptionDto> Tenants);
