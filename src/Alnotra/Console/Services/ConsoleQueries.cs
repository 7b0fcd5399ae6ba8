/*
 * Read-only lookups for the console about an organisation and its workspaces, each forwarded to
 * the Ops gateway under its own operation name with the flag set to false. Most calls send an
 * empty argument array; WorkspaceAsync and ProductIdAsync send the tenant id, and the
 * organisation-scoped ProductsAsync overload sends its nullable organisation id. In that overload
 * the ! only silences the compiler, so a null organisation id is boxed and sent as a null element.
 * The two ProductsAsync overloads share a C# name, and their operation strings differ by the
 * suffixes #ct and #organisationId-ct.
 */
using Alnotra.Core.Data.Content;
using Alnotra.Core.Data.Tenancy;
using Alnotra.Ops.Contracts;

namespace Alnotra.Console.Services;

/// <summary>
/// Read-only queries the console asks about an organisation. Each one is a named
/// Ops gateway operation and none of them mutates.
/// </summary>
public sealed class ConsoleQueries
{
    /// <summary>
    /// Set once in the constructor and used by every query; nothing is cached, so each call goes to
    /// the gateway.
    /// </summary>
    private readonly IOpsGateway _gw;
    public ConsoleQueries(IOpsGateway gw) => _gw = gw;

    /// <summary>The product catalogue.</summary>
    public Task<IReadOnlyList<ProductOption>> ProductsAsync(CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyList<ProductOption>>("ConsoleQueries.ProductsAsync#ct", false,
            Array.Empty<object>(), ct);

    /// <summary>Unit types available to the organisation.</summary>
    public Task<IReadOnlyList<UnitOption>> UnitsAsync(Guid organisationId, CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyList<UnitOption>>("ConsoleQueries.UnitsAsync", false,
            Array.Empty<object>(), ct);

    public Task<IReadOnlyList<WorkspaceTile>> WorkspacesAsync(Guid organisationId, CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyList<WorkspaceTile>>("ConsoleQueries.WorkspacesAsync", false,
            Array.Empty<object>(), ct);

    /// <summary>
    /// Unlike the list queries around it, this one puts an argument into the array: the tenant id.
    /// </summary>
    public Task<WorkspaceDetail> WorkspaceAsync(Guid organisationId, Guid tenantId, CancellationToken ct = default) =>
        _gw.CallAsync<WorkspaceDetail>("ConsoleQueries.WorkspaceAsync", false,
            new object[] { tenantId }, ct);

    /// <summary>The permission catalog, keyed by product.</summary>
    public Task<IReadOnlyDictionary<Guid, IReadOnlyList<PermissionOption>>> WorkspacePermissionsAsync(
        Guid organisationId, CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyDictionary<Guid, IReadOnlyList<PermissionOption>>>(
            "ConsoleQueries.WorkspacePermissionsAsync", false, Array.Empty<object>(), ct);

    public Task<HomeView> HomeAsync(Guid organisationId, CancellationToken ct = default) =>
        _gw.CallAsync<HomeView>("ConsoleQueries.HomeAsync", false, Array.Empty<object>(), ct);

    /// <summary>
    /// PeopleAsync, InvitationsAsync and PermissionOverridesAsync are separate gateway round trips.
    /// A page that shows members together with their pending invitations and overrides therefore
    /// makes three calls.
    /// </summary>
    public Task<IReadOnlyList<PersonRow>> PeopleAsync(Guid organisationId, CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyList<PersonRow>>("ConsoleQueries.PeopleAsync", false,
            Array.Empty<object>(), ct);

    public Task<IReadOnlyList<PendingInvitation>> InvitationsAsync(Guid organisationId, CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyList<PendingInvitation>>("ConsoleQueries.InvitationsAsync", false,
            Array.Empty<object>(), ct);

    /// <summary>
    /// An ILookup groups several overrides under one Guid key; indexing a key with no entries gives
    /// an empty sequence rather than throwing.
    /// </summary>
    public Task<ILookup<Guid, PermissionOverrideView>> PermissionOverridesAsync(Guid organisationId,
        CancellationToken ct = default) =>
        _gw.CallAsync<ILookup<Guid, PermissionOverrideView>>("ConsoleQueries.PermissionOverridesAsync",
            false, Array.Empty<object>(), ct);

    public Task<OrgProfile> ProfileAsync(Guid organisationId, CancellationToken ct = default) =>
        _gw.CallAsync<OrgProfile>("ConsoleQueries.ProfileAsync", false, Array.Empty<object>(), ct);

    /// <summary>
    /// A dictionary holds at most one StaffUserCap per Guid key. Unlike the lookup above, indexing
    /// a missing key throws, so use TryGetValue when a key may be absent.
    /// </summary>
    public Task<IReadOnlyDictionary<Guid, StaffUserCap>> UserCapsAsync(Guid organisationId,
        CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyDictionary<Guid, StaffUserCap>>("ConsoleQueries.UserCapsAsync",
            false, Array.Empty<object>(), ct);

    /// <summary>Resolves the product id of the given tenant.</summary>
    public Task<short> ProductIdAsync(Guid tenantId, CancellationToken ct = default) =>
        _gw.CallAsync<short>("ConsoleQueries.ProductIdAsync", false, new object[] { tenantId }, ct);

    /// <summary>Product catalogue, optionally scoped to an organisation.</summary>
    public Task<IReadOnlyList<ProductOption>> ProductsAsync(Guid? organisationId,
        CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyList<ProductOption>>("ConsoleQueries.ProductsAsync#organisationId-ct", false,
            new object[] { organisationId! }, ct);
}
