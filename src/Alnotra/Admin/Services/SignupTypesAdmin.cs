using Alnotra.Core.Data;
using Alnotra.Core.Data.Tenancy;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

// Entity types the public signup can offer, served by the Ops process and
// called over the internal gateway: the catalogue, the
// products a type may be served by and the wizard's offered set.
/// <summary>Signup entity types, over the internal gateway.</summary>
public sealed class SignupTypesAdmin(IOpsGateway gw)
{
    /// <summary>The catalogue.</summary>
    public Task<IReadOnlyList<SignupEntityTypeRow>> ListAsync(CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<SignupEntityTypeRow>>("SignupTypesAdmin." + nameof(ListAsync), false, [], ct);

    /// <summary>The types a visitor is offered (the wizard's drop-down).</summary>
    public Task<IReadOnlyList<SignupEntityOption>> OfferedAsync(CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<SignupEntityOption>>("SignupTypesAdmin." + nameof(OfferedAsync), false, [], ct);

    /// <summary>The products a type may be served by.</summary>
    public Task<IReadOnlyList<ProductOption>> ProductsAsync(CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<ProductOption>>("SignupTypesAdmin." + nameof(ProductsAsync), false, [], ct);

    /// <summary>Turn a type on or off.</summary>
    public Task<ActionResult> SetActiveAsync(StaffActor actor, int id, bool active, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("SignupTypesAdmin." + nameof(SetActiveAsync), true, [id, active], ct);

    /// <summary>Add or change a type.</summary>
    public Task<ActionResult> SaveAsync(StaffActor actor, SignupEntityTypeInput input, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("SignupTypesAdmin." + nameof(SaveAsync), true, [input], ct);

    /// <summary>Seed the catalogue's starting types.</summary>
    public Task<ActionResult> SeedAsync(StaffActor actor, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("SignupTypesAdmin." + nameof(SeedAsync), true, [], ct);
}
