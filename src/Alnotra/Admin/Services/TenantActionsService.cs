/*
 * Forwards tenant mutations to an IOpsGateway by method-name string. Each call sets the flag to
 * true, puts the tenant id first in the argument array and returns the gateway's ActionResult as
 * is. Static role checks and constants sit alongside for callers to consult before invoking an
 * action.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// Tenant mutations routed through the ops gateway.
public sealed class TenantActionsService
{
    /// <summary>
    /// Day counts of 14 and 90; ExtendTrialAsync forwards its own days argument without reading
    /// either.
    /// </summary>
    public const int SalesTrialExtensionDays = 14;
    public const int MaxTrialExtensionDays = 90;

    readonly IOpsGateway _gw;
    public TenantActionsService(IOpsGateway gw) => _gw = gw;

    public Task<ActionResult> ConfirmSetUpAsync(StaffActor actor, Guid tenantId, string? note,
        CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("TenantActionsService.ConfirmSetUpAsync", true,
            [tenantId, note], ct);

    public Task<ActionResult> ExtendTrialAsync(StaffActor actor, Guid tenantId, int days,
        string? note, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("TenantActionsService.ExtendTrialAsync", true,
            [tenantId, days, note], ct);

    public Task<ActionResult> ReactivateAsync(StaffActor actor, Guid tenantId, string? note,
        CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("TenantActionsService.ReactivateAsync", true,
            [tenantId, note], ct);

    public Task<ActionResult> ResendProvisioningAsync(StaffActor actor, Guid tenantId,
        CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("TenantActionsService.ResendProvisioningAsync", true,
            [tenantId], ct);

    /// <summary>
    /// The reason may be null and is sent as is, after the tenant id and before the note.
    /// </summary>
    public Task<ActionResult> SuspendAsync(StaffActor actor, Guid tenantId, SuspendReason? reason,
        string? note, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("TenantActionsService.SuspendAsync", true,
            [tenantId, reason, note], ct);

    /// Which staff roles may run each action.
    public static bool CanSuspend(string role) => role is "superadmin" or "finance";
    /// <summary>
    /// Role names match exactly and case-sensitively, so "Finance" fails; superadmin passes all
    /// five checks.
    /// </summary>
    public static bool CanReactivate(string role) => role is "superadmin" or "finance";
    public static bool CanExtendTrial(string role) => role is "superadmin" or "sales";
    public static bool CanResendProvisioning(string role) => role is "superadmin" or "support";
    /// <summary>
    /// Only superadmin may confirm set-up; no second role is accepted.
    /// </summary>
    public static bool CanConfirmSetUp(string role) => role == "superadmin";

    public static readonly TimeSpan ReplayWindow = TimeSpan.FromDays(30);
}
