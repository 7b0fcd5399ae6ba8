/*
 * Forwards each account action to the injected IOpsGateway under a "UserAdminService.<method>" key
 * with true as the flag. The user id is first in the array, and the optional reason follows it
 * where the method takes one. The StaffActor argument is never put into the array.
 */
using Alnotra.Core.Data;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>Account-level administration, routed through an application API.</summary>
public sealed class UserAdminService(IOpsGateway gw)
{
    /// <summary>
    /// Unlock sends only the user id, with no reason slot.
    /// </summary>
    public Task<ActionResult> UnlockAsync(StaffActor actor, Guid userId, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("UserAdminService.UnlockAsync", true, [userId], ct);

    public Task<ActionResult> DisableAsync(StaffActor actor, Guid userId, string? reason,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("UserAdminService.DisableAsync", true, [userId, reason], ct);

    public Task<ActionResult> EnableAsync(StaffActor actor, Guid userId, string? reason, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("UserAdminService.EnableAsync", true, [userId, reason], ct);

    public Task<ActionResult> RevokeSessionsAsync(StaffActor actor, Guid userId, string? reason,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("UserAdminService.RevokeSessionsAsync", true, [userId, reason], ct);
}
