/*
 * Forwards each staff-administration request through the ops gateway as a named call. Each method
 * passes the name "StaffService." plus its own method name, a boolean flag and its arguments
 * packed into an object array, then returns the gateway's typed result unchanged. The two reads
 * and the password reset pass the flag as false; the other account changes pass true. The class
 * holds no state besides the injected gateway, so calls need no set order.
 */
namespace Alnotra.Admin.Services;

using Alnotra.Core.Common.Enums;

/// <summary>
/// One staff account as ListAsync returns it; LastLoginAtUtc is nullable.
/// </summary>
public sealed record StaffRow(Guid UserId, string FullName, string Phone, string Email, string Role,
    bool HasAuthenticator, DateTime? LastLoginAtUtc, UserStatus Status);

public sealed record RoleView(string Code, string Name, string Description, IReadOnlyList<string> Opens);

/// <summary>
/// Ops staff administration — the Support area of the back office. Pages take a
/// <see cref="StaffActor"/> and never touch the gateway.
/// </summary>
public sealed class StaffService(Ops.Contracts.IOpsGateway gw)
{
    public const int MinimumSuperAdmins = 2;

    public Task<IReadOnlyList<StaffRow>> ListAsync(CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<StaffRow>>("StaffService.ListAsync", false, Array.Empty<object>(), ct);

    public Task<IReadOnlyList<RoleView>> RolesAsync(CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<RoleView>>("StaffService.RolesAsync", false, Array.Empty<object>(), ct);

    /// <summary>
    /// The actor is not put into the array; only the four strings go, positionally in this order.
    /// </summary>
    public Task<ActionResult> AddAsync(StaffActor actor, string fullName, string phone, string email,
        string roleCode, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffService.AddAsync", true, new object[] { fullName, phone, email, roleCode }, ct);

    public Task<ActionResult> DisableAsync(StaffActor actor, Guid userId, string reason, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffService.DisableAsync", true, new object[] { userId, reason }, ct);

    public Task<ActionResult> EnableAsync(StaffActor actor, Guid userId, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffService.EnableAsync", true, new object[] { userId }, ct);

    // Non-blocking.
    public Task<ActionResult> ForcePasswordResetAsync(StaffActor actor, Guid userId, string reason,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffService.ForcePasswordResetAsync", false, new object[] { userId, reason }, ct);

    public Task<ActionResult> ChangeRoleAsync(StaffActor actor, Guid userId, string roleCode,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffService.ChangeRoleAsync", true, new object[] { userId, roleCode }, ct);

    /// <summary>
    /// actorCode travels as the third array element, after userId and reason.
    /// </summary>
    public Task<ActionResult> ClearMfaAsync(StaffActor actor, Guid userId, string reason, string actorCode,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffService.ClearMfaAsync", true, new object[] { userId, reason, actorCode }, ct);
}
