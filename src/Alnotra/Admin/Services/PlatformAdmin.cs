/*
 * Forwards platform-operator reads and actions (subscriptions, signing keys, webhook deliveries,
 * jobs and system state) to the injected IOpsGateway, using operation names of the form
 * "PlatformAdmin.<method>".
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Results;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>
/// Platform-operator depth: the subscription list (with staff stop/restart),
/// the signing-key fleet, the outbound-webhook delivery log, and the
/// job-queue and system visibility.
/// </summary>
public sealed class PlatformAdmin(IOpsGateway gw)
{
    /// <summary>
    /// This is a read, yet it passes true as the gateway flag, like RevokeKeyAsync and
    /// SetSubscriptionActiveAsync and unlike the other reads here.
    /// </summary>
    public Task<IReadOnlyList<DeliveryRow>> DeliveriesAsync(Guid subscriptionId, CancellationToken ct = default) =>
        gw.CallAsync<IReadOnlyList<DeliveryRow>>("PlatformAdmin.DeliveriesAsync", true, [subscriptionId],ct);

    public Task<JobsView> JobsAsync(CancellationToken ct = default) =>
        gw.CallAsync<JobsView>("PlatformAdmin.JobsAsync", false, [],ct);

    public Task<IReadOnlyList<KeyRow>> KeysAsync(CancellationToken ct = default) =>
        gw.CallAsync<IReadOnlyList<KeyRow>>("PlatformAdmin.KeysAsync", false, [],ct);

    public Task<ActionResult> RevokeKeyAsync(StaffActor actor, Guid id, string reason, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformAdmin.RevokeKeyAsync", true, [id, reason],ct);

    /// <summary>
    /// The bool is sent as given, so stopping and restarting a subscription share this one call.
    /// </summary>
    public Task<ActionResult> SetSubscriptionActiveAsync(StaffActor actor, Guid id, bool active, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformAdmin.SetSubscriptionActiveAsync", true, [id, active],ct);

    public Task<IReadOnlyList<SubscriptionRow>> SubscriptionsAsync(CancellationToken ct = default) =>
        gw.CallAsync<IReadOnlyList<SubscriptionRow>>("PlatformAdmin.SubscriptionsAsync", false, [],ct);

    public Task<SystemView> SystemAsync(CancellationToken ct = default) =>
        gw.CallAsync<SystemView>("PlatformAdmin.SystemAsync", false, [],ct);
}
