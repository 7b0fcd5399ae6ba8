/*
 * Carries a Pin with its state, city, optional district and Exact flag.
 */
namespace Alnotra.Core.Data.Reference;

public sealed record PinInfo(string Pin, short? StateId, string State, int? CityId, string City, string? District, bool Exact);
