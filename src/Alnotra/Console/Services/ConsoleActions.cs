using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Alnotra.Core.Data.Tenancy;
using Alnotra.Ops.Contracts;

namespace Alnotra.Console.Services;

/// <summary>The console's write actions on a workspace's people, its
/// organisation and its workspaces. Each goes through the operations
/// gateway as a write.</summary>
public sealed class ConsoleActions
{
    /// <summary>
    /// Both overloads of InviteAsync and of ChangeRoleAsync share a method name, so the gateway key
    /// carries a "#" suffix listing the parameter names. That suffix must stay unique per overload.
    /// Overload choice depends on the token. A call that passes ct positionally after role binds to
    /// the overload without units or additional roles. A call that omits ct can only bind to the
    /// other overload, so it is sent with units or additional set to null. Adding or removing a
    /// default on either overload changes which key a given call sends.
    /// </summary>
    private readonly IOpsGateway _gw;
    public ConsoleActions(IOpsGateway gw) { _gw = gw; }

    /// <summary>Invite a person into the tenant with a role.</summary>
    public Task<ActionResult> InviteAsync(ConsoleActor actor, Guid tenantId,
        string fullName, string phone, string email, string role,
        CancellationToken ct) =>
        _gw.CallAsync<ActionResult>("ConsoleActions.InviteAsync#actor-tenantId-fullName-phone-email-role-ct",
            true, new object?[] { tenantId, fullName, phone, email, role }, ct);

    /// <summary>Invite a person into the tenant, with each unit they may
    /// reach.</summary>
    public Task<ActionResult> InviteAsync(ConsoleActor actor, Guid tenantId,
        string fullName, string phone, string email, string role,
        IReadOnlyList<UnitGrant>? units = null,
        CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("ConsoleActions.InviteAsync#actor-tenantId-fullName-phone-email-role-units-ct",
            true, new object?[] { tenantId, fullName, phone, email, role, units }, ct);

    /// <summary>Revoke an outstanding invitation.</summary>
    public Task<ActionResult> RevokeInvitationAsync(ConsoleActor actor, Guid invitationId, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("ConsoleActions.RevokeInvitationAsync", true, new object?[] { invitationId }, ct);

    /// <summary>Remove someone's access.</summary>
    public Task<ActionResult> RemoveAccessAsync(ConsoleActor actor, Guid membershipId, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("ConsoleActions.RemoveAccessAsync", true, new object?[] { membershipId }, ct);

    /// <summary>Change a person's role.</summary>
    public Task<ActionResult> ChangeRoleAsync(ConsoleActor actor, Guid membershipId, string role, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>("ConsoleActions.ChangeRoleAsync#actor-membershipId-role-ct", true, new object?[] { membershipId, role }, ct);

    /// <summary>Change a person's roles: the primary one and the
    /// additional ones.</summary>
    public Task<ActionResult> ChangeRoleAsync(ConsoleActor actor, Guid membershipId, string role,
        IReadOnlyList<string>? additional = null, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("ConsoleActions.ChangeRoleAsync#actor-membershipId-role-additional-ct", true, new object?[] { membershipId, role, additional }, ct);

    /// <summary>Replace a person's access to units, or give them all
    /// units.</summary>
    public Task<ActionResult> SetUnitsAsync(ConsoleActor actor, Guid membershipId, bool allUnits,
        IReadOnlyList<UnitGrant> units, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("ConsoleActions.SetUnitsAsync", true, new object?[] { membershipId, allUnits, units }, ct);

    /// <summary>Edit the organisation's details.</summary>
    public Task<ActionResult> UpdateOrganisationAsync(ConsoleActor actor, OrganisationForm f, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("ConsoleActions.UpdateOrganisationAsync", true, new object?[] { f }, ct);

    /// <summary>
    /// Edit a workspace from its form.
    /// </summary>
    public Task<ActionResult> UpdateWorkspaceAsync(ConsoleActor actor, Guid tenantId, WorkspaceForm f, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("ConsoleActions.UpdateWorkspaceAsync", true, new object?[] { tenantId, f }, ct);

    /// <summary>
    /// Create a sibling workspace (location) from the catalogue: its
    /// product, display name, slug, city and size.
    /// </summary>
    public Task<ActionResult> AddWorkspaceAsync(
        ConsoleActor actor, string productCode, string displayName, string slug,
        int? cityId, int? size, string idempotencyKey, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("ConsoleActions.AddWorkspaceAsync", true,
            new object?[] { productCode, displayName, slug, cityId, size, idempotencyKey }, ct);
}
