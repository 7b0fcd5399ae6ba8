using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Alnotra.Ops.Contracts;
using Alnotra.Payments.Services;

namespace Alnotra.Console.Services;

/// <summary>A workspace's payment methods: a method is set up through a
/// hosted setup link and registered; autopay is set up with an optional
/// limit.</summary>
public sealed class ConsolePayments
{
    /// <summary>
    /// Each method sends its arguments after the actor, in declared order, under a "Class.Method"
    /// key. The two SetUpAutopayAsync overloads differ only by the extra method string before
    /// returnUrl, so the key carries a "#" suffix of parameter names to tell them apart. Neither
    /// overload has optional parameters, so the argument count alone picks one: five arguments
    /// before ct go to the overload with method, and four go to the one without. A null maxAmount
    /// is sent as null, which is the no-limit case. Both overloads return the setup link first and
    /// the result second.
    /// </summary>
    private readonly IOpsGateway _gw;
    /// <summary>
    /// The gateway is the only state; the class keeps nothing between calls.
    /// </summary>
    public ConsolePayments(IOpsGateway gw) { _gw = gw; }

    /// <summary>The setup form of a registration.</summary>
    public Task<MandateSetupForm> FormAsync(ConsoleActor actor, Guid registrationId, CancellationToken ct) =>
        _gw.CallAsync<MandateSetupForm>("ConsolePayments.FormAsync", false, new object?[] { registrationId }, ct);

    /// <summary>Current view of a pending registration.</summary>
    public Task<MandateRegistrationView> RegistrationAsync(ConsoleActor actor, Guid registrationId, CancellationToken ct) =>
        _gw.CallAsync<MandateRegistrationView>("ConsolePayments.RegistrationAsync", false, new object?[] { registrationId }, ct);

    /// <summary>Refresh a pending registration now.</summary>
    public Task<ActionResult> RefreshRegistrationAsync(ConsoleActor actor, Guid registrationId, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>("ConsolePayments.RefreshRegistrationAsync", true, new object?[] { registrationId }, ct);

    /// <summary>Close a pending registration.</summary>
    public Task<ActionResult> CancelRegistrationAsync(ConsoleActor actor, Guid registrationId, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>("ConsolePayments.CancelRegistrationAsync", true, new object?[] { registrationId }, ct);

    /// <summary>Remove a workspace's payment method.</summary>
    public Task<ActionResult> RevokeAsync(ConsoleActor actor, Guid tenantId, Guid methodId, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>("ConsolePayments.RevokeAsync", true, new object?[] { tenantId, methodId }, ct);

    /// <summary>Make a payment method the workspace's default.</summary>
    public Task<ActionResult> SetDefaultAsync(ConsoleActor actor, Guid tenantId, Guid methodId, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>("ConsolePayments.SetDefaultAsync", true, new object?[] { tenantId, methodId }, ct);

    /// <summary>Set up autopay with an optional limit; returns the setup
    /// link and the result.</summary>
    public Task<System.ValueTuple<string, ActionResult>> SetUpAutopayAsync(ConsoleActor actor, Guid tenantId, decimal? maxAmount, string returnUrl, CancellationToken ct) =>
        _gw.CallAsync<System.ValueTuple<string, ActionResult>>("ConsolePayments.SetUpAutopayAsync#actor-tenantId-maxAmount-returnUrl-ct", true, new object?[] { tenantId, maxAmount, returnUrl }, ct);

    /// <summary>Set up autopay with an optional limit and a chosen method;
    /// returns the setup link and the result.</summary>
    public Task<System.ValueTuple<string, ActionResult>> SetUpAutopayAsync(ConsoleActor actor, Guid tenantId, decimal? maxAmount, string method, string returnUrl, CancellationToken ct) =>
        _gw.CallAsync<System.ValueTuple<string, ActionResult>>("ConsolePayments.SetUpAutopayAsync#actor-tenantId-maxAmount-method-returnUrl-ct", true, new object?[] { tenantId, maxAmount, method, returnUrl }, ct);

    /// <summary>Which workspaces of the organisation have autopay, and
    /// with which method.</summary>
    public Task<IReadOnlyList<WorkspaceAutopay>> WorkspacesAsync(Guid organisationId, CancellationToken ct) =>
        _gw.CallAsync<IReadOnlyList<WorkspaceAutopay>>("ConsolePayments.WorkspacesAsync", false, new object?[] { organisationId }, ct);
}
