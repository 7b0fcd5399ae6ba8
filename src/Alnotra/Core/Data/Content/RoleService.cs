/*
 * Every tenant role operation is forwarded to the ops gateway as a string operation name plus a
 * positional argument array. The names and argument order here must match what the gateway side
 * expects, or calls will fail or bind wrongly. Deletes, renames and saves pass true as CallAsync's
 * second argument. Reads and CustomiseAsync pass false.
 */
using Alnotra.Core.Common.Results;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Content;

public sealed class RoleService
{
    private readonly IOpsGateway _gw;

    public RoleService(IOpsGateway gw)
    {
        _gw = gw;
    }

    /// <summary>
    /// Takes a template code and returns the gateway's Result carrying a Guid. It is one of the few
    /// writes here that passes false, not true, as CallAsync's second argument.
    /// </summary>
    public Task<Result<Guid>> CustomiseAsync(Guid tenantId, string templateCode, CancellationToken ct = default)
        => _gw.CallAsync<Result<Guid>>("RoleService.CustomiseAsync", false, [tenantId, templateCode], ct);

    /// <summary>
    /// Both ids are sent so the gateway receives the tenant alongside the role being removed.
    /// </summary>
    public Task<Result<bool>> DeleteAsync(Guid tenantId, Guid roleId, CancellationToken ct = default)
        => _gw.CallAsync<Result<bool>>("RoleService.DeleteAsync", true, [tenantId, roleId], ct);

    public Task<IReadOnlyList<CustomRoleView>> ForTenantAsync(Guid tenantId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<CustomRoleView>>("RoleService.ForTenantAsync", false, [tenantId], ct);

    public Task<IReadOnlyList<PermissionOption>> ProductPermissionsAsync(short productId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<PermissionOption>>("RoleService.ProductPermissionsAsync", false, [productId], ct);

    /// <summary>
    /// The gateway returns plain string pairs with unnamed tuple elements, so callers read them as
    /// Item1 and Item2.
    /// </summary>
    public Task<IReadOnlyList<(string, string)>> ProductRolesForTenantAsync(Guid tenantId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<(string, string)>>("RoleService.ProductRolesForTenantAsync", false, [tenantId], ct);

    public Task<Result> RenameAsync(Guid tenantId, Guid roleId, string name, string description, CancellationToken ct = default)
        => _gw.CallAsync<Result>("RoleService.RenameAsync", true, [tenantId, roleId, name, description], ct);

    /// <summary>
    /// roleId is nullable and passed through as is. The permission codes go over as one collection
    /// in the last argument slot.
    /// </summary>
    public Task<Result<Guid>> SaveAsync(Guid tenantId, Guid? roleId, string name, string description,
        IReadOnlyCollection<string> permissionCodes, CancellationToken ct = default)
        => _gw.CallAsync<Result<Guid>>("RoleService.SaveAsync", true, [tenantId, roleId, name, description, permissionCodes], ct);
}
