/*
 * Exposes each operations-area write as a method that forwards to the injected IOpsGateway, so no
 * method here reads or changes data itself. Each call gives the gateway four things: a key of the
 * class and method name, a boolean flag, an object array of the arguments after the actor, and the
 * cancellation token. The gateway's task is returned unchanged. The StaffActor parameter appears
 * in every signature but is never put in the argument array. Most calls pass true as the flag,
 * while SnapshotAsync and FulfilErasureAsync pass false. CanAssist answers from an admin policy
 * instead of the gateway.
 */
using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Ops;
using Alnotra.Core.Data.Plans;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>Every mutation the operations area makes, as plain method calls.</summary>
public sealed class StaffOpsAdmin(IOpsGateway gw)
{
    /// <summary>
    /// The arguments travel as a positional array under a key that names only the method, so
    /// capability must stay ahead of values in it.
    /// </summary>
    public Task<ActionResult> SaveSettingsAsync(StaffActor actor, string capability,
        IReadOnlyDictionary<string, string> values, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.SaveSettingsAsync", true, [capability, values], ct);

    /// <summary>
    /// Product and plan are both optional. A null travels as a null element rather than being
    /// dropped, so the five-slot layout (productId, planId, target, credit, active) stays fixed.
    /// </summary>
    public Task<ActionResult> SaveSlaAsync(StaffActor actor, short? productId, int? planId, decimal target,
        decimal credit, bool active, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.SaveSlaAsync", true, [productId, planId, target, credit, active], ct);

    /// <summary>
    /// Codes arrive as one string, not a collection, and are forwarded unchanged with the incident
    /// id and the notified flag.
    /// </summary>
    public Task<ActionResult> AddAffectedAsync(StaffActor actor, int id, string codes, bool notified,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.AddAffectedAsync", true, [id, codes, notified], ct);

    /// <summary>
    /// The whole IncidentInput object is the only array element.
    /// </summary>
    public Task<ActionResult> OpenIncidentAsync(StaffActor actor, IncidentInput input, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.OpenIncidentAsync", true, [input], ct);

    /// <summary>
    /// Seven values go through in signature order. The nullable restoredUtc and notes still take
    /// their slots when null.
    /// </summary>
    public Task<ActionResult> RecordDrillAsync(StaffActor actor, DrillKind kind, string? target, DateTime startedUtc,
        DateTime backupUtc, DateTime? restoredUtc, DrillOutcome outcome, string? notes, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.RecordDrillAsync", true, [kind, target, startedUtc, backupUtc, restoredUtc, outcome, notes], ct);

    /// <summary>
    /// The nullable note and timestamp keep their third and fourth slots even when empty.
    /// </summary>
    public Task<ActionResult> UpdateIncidentAsync(StaffActor actor, int id, string step, string? note, DateTime? at,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.UpdateIncidentAsync", true, [id, step, note, at], ct);

    /// <summary>
    /// A null tenantId is still sent as the single element.
    /// </summary>
    public Task<ActionResult> RefreshHealthAsync(StaffActor actor, Guid? tenantId, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.RefreshHealthAsync", true, [tenantId], ct);

    /// <summary>
    /// The month string is forwarded without parsing or checking here.
    /// </summary>
    public Task<ActionResult> RefreshUptimeAsync(StaffActor actor, string month, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.RefreshUptimeAsync", true, [month], ct);

    /// <summary>
    /// This has the same single-month shape as RefreshUptimeAsync but goes under its own gateway
    /// key.
    /// </summary>
    public Task<ActionResult> RunSlaAsync(StaffActor actor, string month, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.RunSlaAsync", true, [month], ct);

    /// <summary>
    /// A nullable id fills the first slot, ahead of the rule fields. The byte severity and the int
    /// cooldown are passed unchanged.
    /// </summary>
    public Task<ActionResult> SaveRuleAsync(StaffActor actor, int? id, string metric, string op, decimal threshold,
        byte severity, int cooldown, bool active, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.SaveRuleAsync", true, [id, metric, op, threshold, severity, cooldown, active], ct);

    /// <summary>
    /// The optional secret keeps its fifth slot between target and minSeverity, so the
    /// seven-element layout never shifts.
    /// </summary>
    public Task<ActionResult> SaveSinkAsync(StaffActor actor, int? id, string name, AlertSinkKind kind, string target,
        string? secret, byte minSeverity, bool active, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.SaveSinkAsync", true, [id, name, kind, target, secret, minSeverity, active], ct);

    /// <summary>
    /// This overload and the next share a method name. Each key therefore adds a '#' suffix that
    /// lists its parameter names, actor and ct included, which keeps the two gateway keys distinct.
    /// </summary>
    public Task<ActionResult> StartAssistAsync(StaffActor actor, Guid tenantId, string reason, bool write,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.StartAssistAsync#actor-tenantId-reason-write-ct",
            true, [tenantId, reason, write], ct);

    /// <summary>
    /// Adds scope and extraPermissions as the fourth and fifth elements. Calling the shorter
    /// overload sends a three-element array under a different key rather than nulls under this one.
    /// </summary>
    public Task<ActionResult> StartAssistAsync(StaffActor actor, Guid tenantId, string reason, bool write,
        string? scope, string? extraPermissions, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.StartAssistAsync#actor-tenantId-reason-write-scope-extraPermissions-ct",
            true, [tenantId, reason, write, scope, extraPermissions], ct);

    /// <summary>
    /// This key has no '#' suffix because the name has a single overload. Hours sits between write
    /// and scope in the array.
    /// </summary>
    public Task<ActionResult> RequestAssistAsync(StaffActor actor, Guid tenantId, string reason, bool write, int hours,
        string? scope, string? extraPermissions, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.RequestAssistAsync", true, [tenantId, reason, write, hours, scope, extraPermissions], ct);

    /// <summary>
    /// Acts on an assist request by its id, with the reason second.
    /// </summary>
    public Task<ActionResult> OverrideAssistAsync(StaffActor actor, Guid requestId, string reason,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.OverrideAssistAsync", true, [requestId, reason], ct);

    /// <summary>
    /// Only the request id is sent.
    /// </summary>
    public Task<ActionResult> WithdrawAssistRequestAsync(StaffActor actor, Guid requestId,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.WithdrawAssistRequestAsync", true, [requestId], ct);

    /// <summary>
    /// The approve flag and the optional note follow the request id.
    /// </summary>
    public Task<ActionResult> DecideAsync(StaffActor actor, Guid requestId, bool approve, string? note,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.DecideAsync", true, [requestId, approve, note], ct);

    /// <summary>
    /// Ends assistance by tenant id, not by the request id that the request methods use.
    /// </summary>
    public Task<ActionResult> EndAssistAsync(StaffActor actor, Guid tenantId, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.EndAssistAsync", true, [tenantId], ct);

    /// <summary>
    /// The codes collection is passed as one element, not spread across the array.
    /// </summary>
    public Task<ActionResult> SetRoleCapabilitiesAsync(StaffActor actor, Guid roleId, IReadOnlyCollection<string> codes,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.SetRoleCapabilitiesAsync", true, [roleId, codes], ct);

    /// <summary>
    /// Six values in signature order. The description, area, approval action and product may each
    /// be null.
    /// </summary>
    public Task<ActionResult> AddCapabilityAsync(StaffActor actor, string code, string name, string? description,
        string? area, string? approvalAction, short? productId, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.AddCapabilityAsync", true, [code, name, description, area, approvalAction, productId], ct);

    /// <summary>
    /// The gateway is asked for a tuple type, so the outcome and the optional report come back as
    /// one result. The argument array is empty.
    /// </summary>
    public Task<(ActionResult Outcome, AuditChainRun? Report)> VerifyChainAsync(StaffActor actor,
        CancellationToken ct = default)
        => gw.CallAsync<(ActionResult Outcome, AuditChainRun? Report)>(
            "StaffOpsAdmin.VerifyChainAsync", true, [], ct);

    /// <summary>
    /// Passes false as the gateway flag, unlike most methods here, and sends an empty array.
    /// </summary>
    public Task<ActionResult> SnapshotAsync(StaffActor actor, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.SnapshotAsync", false, [], ct);

    /// <summary>
    /// Also passes false as the flag, and only the request id is sent.
    /// </summary>
    public Task<ActionResult> FulfilErasureAsync(StaffActor actor, Guid requestId, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.FulfilErasureAsync", false, [requestId], ct);

    /// <summary>
    /// Ten values go in signature order. The signature marks purpose, website, productId and
    /// engaged as nullable, while data and location are not.
    /// </summary>
    public Task<ActionResult> SaveSubProcessorAsync(StaffActor actor, int? id, string name, string? purpose, string data,
        string location, string? website, short? productId, bool active, DateOnly? engaged, short sort,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("StaffOpsAdmin.SaveSubProcessorAsync", true,
            [id, name, purpose, data, location, website, productId, active, engaged, sort], ct);

    /// <summary>The single gate for the assisted-access console.</summary>
    public static bool CanAssist(string? role) =>
        global::Alnotra.Admin.Security.AdminPolicies.Allows("admin.view-as", role);
}
