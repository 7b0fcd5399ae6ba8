/*
 * Forwards one workspace's plan changes, retention offers and cancellations to the Ops gateway,
 * one named operation per method, and returns whatever the gateway yields. Each method packs its
 * inputs into a positional object array with the tenant id first. The boolean flag is true for
 * AcceptOffer, Cancel, CancellationNeedsReview, ChangePlan and Withdraw, and false for Offer,
 * Pending and Preview.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Console.Services;

/// <summary>
/// Plan changes, retention offers and cancellations for one workspace, forwarded
/// to the Ops gateway.
/// </summary>
public sealed class ConsolePlanChanges
{
    /// <summary>
    /// The class's only state; every method reads it, and nothing here fixes an order between
    /// calls.
    /// </summary>
    private readonly IOpsGateway _gw;
    public ConsolePlanChanges(IOpsGateway gw) => _gw = gw;

    public Task<ActionResult> AcceptOfferAsync(ConsoleActor actor, Guid tenantId,
        CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("ConsolePlanChanges.AcceptOfferAsync", true,
            new object[] { tenantId }, ct);

    /// <summary>
    /// Array positions carry the meaning: tenantId, reason, details, competitor, immediately,
    /// offerShown. Swapping two of the strings would still compile but send them in the wrong
    /// slots.
    /// </summary>
    public Task<ActionResult> CancelAsync(ConsoleActor actor, Guid tenantId, string reason,
        string details, string competitor, bool immediately, bool offerShown,
        CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("ConsolePlanChanges.CancelAsync", true,
            new object[] { tenantId, reason, details, competitor, immediately, offerShown }, ct);

    /// <summary>
    /// Returns a bool, yet it passes the same true flag as the action calls.
    /// </summary>
    public Task<bool> CancellationNeedsReviewAsync(ConsoleActor actor, Guid tenantId,
        CancellationToken ct = default) =>
        _gw.CallAsync<bool>("ConsolePlanChanges.CancellationNeedsReviewAsync", true,
            new object[] { tenantId }, ct);

    public Task<ActionResult> ChangePlanAsync(ConsoleActor actor, Guid tenantId, int planId,
        BillingCycle cycle, CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("ConsolePlanChanges.ChangePlanAsync", true,
            new object[] { tenantId, planId, cycle }, ct);

    public Task<string> OfferAsync(ConsoleActor actor, Guid tenantId,
        CancellationToken ct = default) =>
        _gw.CallAsync<string>("ConsolePlanChanges.OfferAsync", false,
            new object[] { tenantId }, ct);

    public Task<PlanChangeRequest> PendingAsync(ConsoleActor actor, Guid tenantId,
        CancellationToken ct = default) =>
        _gw.CallAsync<PlanChangeRequest>("ConsolePlanChanges.PendingAsync", false,
            new object[] { tenantId }, ct);

    public Task<PlanChangePreview> PreviewAsync(ConsoleActor actor, Guid tenantId, int planId,
        BillingCycle cycle, CancellationToken ct = default) =>
        _gw.CallAsync<PlanChangePreview>("ConsolePlanChanges.PreviewAsync", false,
            new object[] { tenantId, planId, cycle }, ct);

    /// <summary>
    /// Both ids are Guids, so a swapped order would compile; tenantId must stay first.
    /// </summary>
    public Task<ActionResult> WithdrawAsync(ConsoleActor actor, Guid tenantId, Guid requestId,
        CancellationToken ct = default) =>
        _gw.CallAsync<ActionResult>("ConsolePlanChanges.WithdrawAsync", true,
            new object[] { tenantId, requestId }, ct);
}
