/*
 * Records an admin audit entry by passing the action, target entity, optional changes and scope
 * ids to the ops gateway under the name "AdminAudit.WriteAsync", returning the gateway's task.
 */
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

public sealed class AdminAudit(IOpsGateway gw)
{
    /// <summary>Writes an admin audit row.</summary>
    public Task WriteAsync(StaffActor actor, string action, string entityType, string entityId, object? changes = null,
        short? productId = null, Guid? organisationId = null, Guid? tenantId = null, CancellationToken ct = default)
        => gw.RunAsync(nameof(AdminAudit)+"."+nameof(WriteAsync), true, [action,entityType,entityId,changes,productId,organisationId,tenantId], ct);
}
