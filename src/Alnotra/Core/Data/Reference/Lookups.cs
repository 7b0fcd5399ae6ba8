using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Reference;

/// <summary>The address-form lookups, for the cascade: state picks the cities, city picks the PIN groups.</summary>
public sealed record CityOption(int Id, string Name);
public sealed record PinOption(string Pin, string Locality);

/// <summary>Typed reads of the reference tables through the ops gateway.</summary>
public sealed class Lookups(IOpsGateway gw)
{
    /// <summary>
    /// The operation name is a plain string, not nameof, so renaming this method leaves the call
    /// using the old name.
    /// </summary>
    public Task<IReadOnlyList<CityOption>> CitiesAsync(short stateId, CancellationToken ct = default) =>
        gw.CallAsync<IReadOnlyList<CityOption>>("Lookups.CitiesAsync", false, new object[] { stateId }, ct);

    /// <summary>
    /// Keyed by city id, so PIN options are reached only after a city is picked for a state.
    /// </summary>
    public Task<IReadOnlyList<PinOption>> PinsAsync(int cityId, CancellationToken ct = default) =>
        gw.CallAsync<IReadOnlyList<PinOption>>("Lookups.PinsAsync", true, new object[] { cityId }, ct);

    public Task<IReadOnlyList<(short Id, string Name)>> StatesAsync(CancellationToken ct = default) =>
        gw.CallAsync<IReadOnlyList<(short Id, string Name)>>("Lookups.StatesAsync", false, Array.Empty<object>(), ct);
}
