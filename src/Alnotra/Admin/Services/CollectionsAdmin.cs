/*
 * Wraps the back office's collections and dunning operations as thin calls on an IOpsGateway. Each
 * method passes the string "CollectionsAdmin." plus its own name, a boolean flag and its arguments
 * as an object array, then returns the gateway's typed task unchanged. Reads return the overall
 * state, one invoice's collections, the dunning queue and the schedules. Writes cover settings,
 * invoice generation, dunning runs, ladder steps and per-invoice actions. The class holds no state
 * beyond the gateway, so calls may come in any order.
 */
using Alnotra.Core.Data.Billing;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>The back-office side of collections, routed through <see cref="IOpsGateway"/>. Every write returns
/// <see cref="ActionResult"/>; reads surface as plain values.</summary>
public sealed class CollectionsAdmin
{
    /// <summary>
    /// The only state the class holds; every read and write goes through it.
    /// </summary>
    private readonly IOpsGateway _gw;

    /// <summary>
    /// Stores the gateway as given; nothing else is set up at construction.
    /// </summary>
    public CollectionsAdmin(IOpsGateway gw)
    {
        _gw = gw;
    }

    /// <summary>Template codes a dunning step can send.</summary>
    public static readonly IReadOnlyList<string> StepTemplates =
    [
        "InvoiceReminder", "InvoiceDue", "InvoiceFinalNotice", "WorkspaceReadOnlyUnpaid", "WorkspaceSuspendedUnpaid",
    ];

    // ===================================================================== reads

    public Task<(bool Enabled, int GraceDays, bool CanWork, bool CanSuspend)> StateAsync(CancellationToken ct)
        => _gw.CallAsync<(bool Enabled, int GraceDays, bool CanWork, bool CanSuspend)>(
            "CollectionsAdmin.StateAsync", false, [], ct);

    /// <summary>
    /// The result is a nullable InvoiceCollections, so callers must handle a missing record.
    /// </summary>
    public Task<InvoiceCollections?> InvoiceAsync(Guid invoiceId, CancellationToken ct)
        => _gw.CallAsync<InvoiceCollections?>("CollectionsAdmin.InvoiceAsync", false, [invoiceId], ct);

    /// <summary>
    /// Passes true as the flag, where StateAsync and InvoiceAsync pass false; the filter is sent
    /// whole as the only argument.
    /// </summary>
    public Task<IReadOnlyList<DunningQueueRow>> QueueAsync(DunningQueueFilter f, CancellationToken ct)
        => _gw.CallAsync<IReadOnlyList<DunningQueueRow>>("CollectionsAdmin.QueueAsync", true, [f], ct);

    /// <summary>
    /// No arguments are sent, so the list is not narrowed here by product or filter.
    /// </summary>
    public Task<IReadOnlyList<DunningSchedule>> SchedulesAsync(CancellationToken ct)
        => _gw.CallAsync<IReadOnlyList<DunningSchedule>>("CollectionsAdmin.SchedulesAsync", true, [], ct);

    // ======================================================== settings / generate / dunning

    public Task<ActionResult> SaveSettingsAsync(StaffActor actor, bool enabled, int graceDays, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("CollectionsAdmin.SaveSettingsAsync", true, [enabled, graceDays], ct);

    /// <summary>
    /// The whole generation run is one gateway call with an empty argument list, and its
    /// ActionResult is returned as is.
    /// </summary>
    public Task<ActionResult> GenerateInvoicesAsync(StaffActor actor, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("CollectionsAdmin.GenerateInvoicesAsync", true, [], ct);

    /// <summary>
    /// Dunning runs as one gateway call with no arguments; nothing here limits it to an invoice or
    /// a product.
    /// </summary>
    public Task<ActionResult> RunDunningAsync(StaffActor actor, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("CollectionsAdmin.RunDunningAsync", true, [], ct);

    // ============================================================ ladder & per-product care

    public Task<ActionResult> AddStepAsync(StaffActor actor, short? productId, DunningStepForm f, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("CollectionsAdmin.AddStepAsync", true, [productId, f], ct);

    /// <summary>
    /// Identifies the step by its id and sends the whole form, not just the changed fields.
    /// </summary>
    public Task<ActionResult> UpdateStepAsync(StaffActor actor, int stepId, DunningStepForm f, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("CollectionsAdmin.UpdateStepAsync", true, [stepId, f], ct);

    /// <summary>
    /// Only the step id is sent.
    /// </summary>
    public Task<ActionResult> RemoveStepAsync(StaffActor actor, int stepId, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("CollectionsAdmin.RemoveStepAsync", true, [stepId], ct);

    /// <summary>
    /// Takes a non-nullable product id, whereas AddStepAsync accepts a null one.
    /// </summary>
    public Task<ActionResult> ResetAsync(StaffActor actor, short productId, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("CollectionsAdmin.ResetAsync", true, [productId], ct);

    /// <summary>
    /// Passes false as the flag, where the other ladder writes pass true.
    /// </summary>
    public Task<ActionResult> CustomiseAsync(StaffActor actor, short productId, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("CollectionsAdmin.CustomiseAsync", false, [productId], ct);

    // =============================================================== per-invoice moves

    public Task<ActionResult> PauseAsync(StaffActor actor, Guid invoiceId, DateOnly? until, string reason, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("CollectionsAdmin.PauseAsync", true, [invoiceId, until, reason], ct);

    /// <summary>
    /// Sends only the invoice id; unlike PauseAsync and EscalateAsync, no reason travels with a
    /// resume.
    /// </summary>
    public Task<ActionResult> ResumeAsync(StaffActor actor, Guid invoiceId, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("CollectionsAdmin.ResumeAsync", true, [invoiceId], ct);

    /// <summary>
    /// The reason string is sent as given; this class does not check it for blank.
    /// </summary>
    public Task<ActionResult> EscalateAsync(StaffActor actor, Guid invoiceId, string reason, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("CollectionsAdmin.EscalateAsync", true, [invoiceId, reason], ct);

    /// <summary>
    /// Sends only the invoice id, so which message goes out is not chosen here.
    /// </summary>
    public Task<ActionResult> ResendAsync(StaffActor actor, Guid invoiceId, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("CollectionsAdmin.ResendAsync", true, [invoiceId], ct);

    /// <summary>
    /// Sends only the invoice id and hands back the gateway's ActionResult unchanged.
    /// </summary>
    public Task<ActionResult> RetryAutopayAsync(StaffActor actor, Guid invoiceId, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("CollectionsAdmin.RetryAutopayAsync", true, [invoiceId], ct);

    /// <summary>
    /// The decision and note are free strings passed as given; this class does not check the
    /// decision against any allowed set.
    /// </summary>
    public Task<ActionResult> DecideAsync(StaffActor actor, Guid invoiceId, string decision, string note, CancellationToken ct)
        => _gw.CallAsync<ActionResult>("CollectionsAdmin.DecideAsync", true, [invoiceId, decision, note], ct);

    // ============================================================================ permissions

    public Task<bool> CanWorkAsync(string role, CancellationToken ct = default)
        => _gw.CallAsync<bool>("CollectionsAdmin.CanWorkAsync", false, [], ct);

    /// <summary>
    /// Like CanWorkAsync, this method makes the token optional, while every other method in the
    /// class requires one.
    /// </summary>
    public Task<bool> CanSuspendAsync(string role, CancellationToken ct = default)
        => _gw.CallAsync<bool>("CollectionsAdmin.CanSuspendAsync", false, [], ct);
}
