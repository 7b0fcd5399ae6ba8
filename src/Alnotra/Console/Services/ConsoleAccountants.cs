using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Alnotra.Ops.Contracts;

namespace Alnotra.Console.Services;

/// <summary>The accountant firms' administration in the Console. Every
/// call goes through the operations gateway; the writes are marked as
/// such.</summary>
public sealed class ConsoleAccountants
{
    /// <summary>
    /// Every method forwards to this gateway with a key of the form "Class.Method", a read/write
    /// flag, and an array of the arguments after the actor, in declared order. The key and the
    /// positions in that array are what the gateway receives, so renaming a method or reordering
    /// its parameters must not silently change either. ListAsync sends an empty array rather than
    /// null.
    /// </summary>
    private readonly IOpsGateway _gw;
    /// <summary>
    /// The class holds no state besides the gateway, so calls share nothing through it.
    /// </summary>
    public ConsoleAccountants(IOpsGateway gw) { _gw = gw; }

    /// <summary>Every accountant's workspace.</summary>
    public Task<IReadOnlyList<AccountantsWorkspace>> ListAsync(
        ConsoleActor actor, CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyList<AccountantsWorkspace>>(
            "ConsoleAccountants.ListAsync", false, Array.Empty<object?>(), ct);

    /// <summary>Invite a tenant by its practice code at a level.</summary>
    public Task<ActionResult> InviteAsync(
        ConsoleActor actor, Guid tenantId, string practiceCode, string level, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>(
            "ConsoleAccountants.InviteAsync", true, new object?[] { tenantId, practiceCode, level }, ct);

    /// <summary>Approve an invitation at a level.</summary>
    public Task<ActionResult> ApproveAsync(
        ConsoleActor actor, Guid engagementId, string level, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>(
            "ConsoleAccountants.ApproveAsync", true, new object?[] { engagementId, level }, ct);

    /// <summary>Decline an invitation.</summary>
    public Task<ActionResult> DeclineAsync(
        ConsoleActor actor, Guid engagementId, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>(
            "ConsoleAccountants.DeclineAsync", true, new object?[] { engagementId }, ct);

    /// <summary>Pause or resume an engagement.</summary>
    public Task<ActionResult> PauseAsync(
        ConsoleActor actor, Guid engagementId, bool pause, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>(
            "ConsoleAccountants.PauseAsync", true, new object?[] { engagementId, pause }, ct);

    /// <summary>Revoke an engagement, with the admin's reason.</summary>
    public Task<ActionResult> RevokeAsync(
        ConsoleActor actor, Guid engagementId, string? reason, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>(
            "ConsoleAccountants.RevokeAsync", true, new object?[] { engagementId, reason }, ct);

    /// <summary>Start, stop or correct the firm's contribution to the
    /// tenant's fee.</summary>
    public Task<ActionResult> PayerAsync(
        ConsoleActor actor, Guid tenantId, string op, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>(
            "ConsoleAccountants.PayerAsync", true, new object?[] { tenantId, op }, ct);

    /// <summary>Change the engagement's level.</summary>
    public Task<ActionResult> ChangeLevelAsync(
        ConsoleActor actor, Guid engagementId, string level, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>(
            "ConsoleAccountants.ChangeLevelAsync", true, new object?[] { engagementId, level }, ct);
}
