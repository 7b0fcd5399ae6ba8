/*
 * Sends changes to an organisation's members to the Ops gateway: profile edits, reactivation,
 * suspension, password resets, permission overrides and the MFA policy. Every call sets the flag
 * to true. Arguments travel in a positional object array led by the membership id, except in the
 * MFA policy call, which sends only the level and the confirmation. The static Words helper passes
 * through to MemberSecurity.
 */
using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Tenancy;
using Alnotra.Ops.Contracts;
using Alnotra.Shared.Account;

namespace Alnotra.Console.Services;

/// <summary>
/// Mutations on one organisation's members, each forwarded to the Ops gateway as a
/// mutating operation.
/// </summary>
public sealed class MemberActions(IOpsGateway gw)
{
    /// <summary>
    /// Passes straight through to MemberSecurity.Words; the result may be null.
    /// </summary>
    public static string? Words(MfaRequirement level) => MemberSecurity.Words(level);

    private readonly IOpsGateway _gw = gw;

    /// <summary>
    /// The ! on fullName and phone only silences the compiler: a null value still lands in the
    /// array as null.
    /// </summary>
    public Task<ActionResult> EditAsync(ConsoleActor actor, Guid membershipId,
        string displayName, string? fullName, string? phone, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("MemberActions.EditAsync", true,
            new object[] { membershipId, displayName, fullName!, phone! }, ct);

    public Task<ActionResult> ReactivateAsync(ConsoleActor actor, Guid membershipId,
        CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("MemberActions.ReactivateAsync", true,
            new object[] { membershipId }, ct);

    /// <summary>
    /// Both password and confirm are forwarded unchanged; nothing here compares them.
    /// </summary>
    public Task<ActionResult> ResetPasswordAsync(ConsoleActor actor, Guid membershipId,
        string password, string confirm, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("MemberActions.ResetPasswordAsync", true,
            new object[] { membershipId, password, confirm }, ct);

    public Task<ActionResult> SaveMfaPolicyAsync(ConsoleActor actor, MfaRequirement level,
        bool confirmed, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("MemberActions.SaveMfaPolicyAsync", true,
            new object[] { level, confirmed }, ct);

    public Task<ActionResult> SetPermissionsAsync(ConsoleActor actor, Guid membershipId,
        IReadOnlyList<PermissionOverrideInput>? overrides, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("MemberActions.SetPermissionsAsync", true,
            new object[] { membershipId, overrides! }, ct);

    public Task<ActionResult> SuspendAsync(ConsoleActor actor, Guid membershipId,
        string reason, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("MemberActions.SuspendAsync", true,
            new object[] { membershipId, reason }, ct);
}
