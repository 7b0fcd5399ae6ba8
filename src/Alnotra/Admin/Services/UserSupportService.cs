using Alnotra.Core.Data;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>Forced credential/MFA actions, routed through an application API.</summary>
public sealed class UserSupportService(IOpsGateway gw)
{
    /// <summary>Clear the user's MFA so it can enrol afresh.</summary>
    public Task<ActionResult> ClearMfaAsync(StaffActor actor, Guid userId, string? reason,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("UserSupportService.ClearMfaAsync", true, [userId, reason], ct);

    /// <summary>Force a password reset for the user.</summary>
    public Task<ActionResult> ForcePasswordResetAsync(StaffActor actor, Guid userId, string? reason,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("UserSupportService.ForcePasswordResetAsync", false, [userId, reason], ct);
}
