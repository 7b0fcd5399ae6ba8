/*
 * Forwards each admin messaging operation to an IOpsGateway, one CallAsync per method: delivery
 * problems, inbound messages, exemptions, suppression, outage thresholds, push accounts and test
 * sends. Every method builds the same three parts: a fixed operation name, a boolean flag, and an
 * object array holding its arguments in order. The cancellation token is passed beside the array,
 * not inside it. The gateway reference is the only state, so the methods need no calling order.
 * Each result comes back as the type the method names, including tuples and nullable DTOs.
 */
using Alnotra.Messaging.Contracts;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>
/// Availability, delivery and message operations for a workspace. Reads stay
/// dependent on the selected tenant; actions stamp the acting admin before the
/// API writes an audited, idempotent intent.
/// </summary>
public sealed class MessagingDelivery
{
    /// <summary>
    /// Because this is a const, its text is copied into every other assembly that reads it when
    /// that assembly is compiled, so an edit here reaches those callers only after they are
    /// rebuilt.
    /// </summary>
    public const string NeedsKey =
        "This needs Encryption:Key in the admin's configuration (the same key the API and worker use).";

    /// <summary>
    /// The class's only state: it is set once in the constructor and used by every method below.
    /// </summary>
    private readonly IOpsGateway _gw;
    public MessagingDelivery(IOpsGateway gw) => _gw = gw;

    /// <summary>
    /// The operation name string is the key the gateway receives, so renaming the C# method leaves
    /// the key unchanged. The array is read by position: id first, then note. A null note becomes a
    /// null element.
    /// </summary>
    public Task<ActionResult> AcceptAsSentAsync(StaffActor actor, long id, string? note, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>(
            "MessagingDelivery.AcceptAsSentAsync",
            true,
            new object[] { id, note }, ct);

    public Task<ActionResult> AcknowledgeUsageAsync(StaffActor actor, long id, string? note, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>(
            "MessagingDelivery.AcknowledgeUsageAsync",
            true,
            new object[] { id, note }, ct);

    /// <summary>
    /// All three strings go through untouched; nothing here trims them or rejects an empty value.
    /// </summary>
    public Task<ActionResult> AddExemptionAsync(StaffActor actor, string eventCode, string appliesTo, string reason, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>(
            "MessagingDelivery.AddExemptionAsync",
            true,
            new object[] { eventCode, appliesTo, reason }, ct);

    public Task<ActionResult> DeactivateExemptionAsync(StaffActor actor, int id, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>(
            "MessagingDelivery.DeactivateExemptionAsync",
            true,
            new object[] { id }, ct);

    /// <summary>
    /// The gateway is asked for an unnamed tuple. Board and Events are only compile-time labels on
    /// the same type, so element order alone decides which value lands under which name.
    /// </summary>
    public Task<(BlockExemptBoardDto Board, IReadOnlyList<string> Events)> ExemptionsAsync(short? productId, CancellationToken ct = default)
        => _gw.CallAsync<(BlockExemptBoardDto, IReadOnlyList<string>)>(
            "MessagingDelivery.ExemptionsAsync",
            false,
            new object[] { productId }, ct);

    /// <summary>
    /// A null productId is boxed as a null element, so the array still has two entries and the
    /// gateway sees that position filled with null rather than missing.
    /// </summary>
    public Task<IReadOnlyList<InboundMessageDto>> InboundAsync(short? productId, bool unreadOnly, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<InboundMessageDto>>(
            "MessagingDelivery.InboundAsync",
            false,
            new object[] { productId, unreadOnly }, ct);

    /// <summary>
    /// With no arguments, Array.Empty supplies a shared zero-length array instead of allocating a
    /// new one on every call.
    /// </summary>
    public Task<(int MinMessages, int FailurePercent)> OutageSettingsAsync(CancellationToken ct = default)
        => _gw.CallAsync<(int, int)>(
            "MessagingDelivery.OutageSettingsAsync",
            false,
            Array.Empty<object>(), ct);

    /// <summary>
    /// The nullable payload comes back next to an error string; this method does not check which of
    /// the two is filled.
    /// </summary>
    public Task<(WebhookPayloadDto? Payload, string Error)> PayloadAsync(StaffActor actor, long id, CancellationToken ct = default)
        => _gw.CallAsync<(WebhookPayloadDto?, string)>(
            "MessagingDelivery.PayloadAsync",
            true,
            new object[] { id }, ct);

    public Task<(CommunicationPreflightDto? Preflight, string Error)> PreflightAsync(Guid tenantId, CancellationToken ct = default)
        => _gw.CallAsync<(CommunicationPreflightDto?, string)>(
            "MessagingDelivery.PreflightAsync",
            false,
            new object[] { tenantId }, ct);

    /// <summary>
    /// The address is forwarded as given together with the tenant id, and a null preview result is
    /// passed straight back to the caller.
    /// </summary>
    public Task<InAppAudiencePreviewDto?> PreviewInAppAsync(Guid tenantId, string address, CancellationToken ct = default)
        => _gw.CallAsync<InAppAudiencePreviewDto?>(
            "MessagingDelivery.PreviewInAppAsync",
            false,
            new object[] { tenantId, address }, ct);

    public Task<PushAudiencePreviewDto?> PreviewPushAsync(Guid tenantId, string address, CancellationToken ct = default)
        => _gw.CallAsync<PushAudiencePreviewDto?>(
            "MessagingDelivery.PreviewPushAsync",
            false,
            new object[] { tenantId, address }, ct);

    /// <summary>
    /// Delivery problems: what the log shows arriving back as failed, grouped by
    /// the class that failed it and counted by address. A read of the session —
    /// shapes only, never a body or an address.
    /// </summary>
    public Task<DeliveryProblemsView> ProblemsAsync(
        short? productId, int hours, CancellationToken ct = default)
        => _gw.CallAsync<DeliveryProblemsView>(
            "MessagingDelivery.ProblemsAsync",
            false,
            new object[] { productId, hours }, ct);

    /// <summary>
    /// Overloads that share a C# name get distinct keys by appending '#' and their parameter names.
    /// A call with no arguments binds to this overload, because the other one requires productId.
    /// </summary>
    public Task<PushAccountDto?> PushAccountAsync(CancellationToken ct = default)
        => _gw.CallAsync<PushAccountDto?>(
            "MessagingDelivery.PushAccountAsync#ct",
            false,
            Array.Empty<object>(), ct);

    /// <summary>
    /// PushAccountAsync(null) binds here, since null cannot convert to the CancellationToken
    /// struct, and it reaches the productId key even though the value sent is null.
    /// </summary>
    public Task<PushAccountDto?> PushAccountAsync(short? productId, CancellationToken ct = default)
        => _gw.CallAsync<PushAccountDto?>(
            "MessagingDelivery.PushAccountAsync#productId-ct",
            false,
            new object[] { productId }, ct);

    public Task<(InboundMessageBodyDto? Message, string Error)> ReadInboundAsync(StaffActor actor, long id, CancellationToken ct = default)
        => _gw.CallAsync<(InboundMessageBodyDto?, string)>(
            "MessagingDelivery.ReadInboundAsync",
            false,
            new object[] { id }, ct);

    public Task<ActionResult> RemoveWorkspacePushAccountAsync(StaffActor actor, Guid tenantId, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>(
            "MessagingDelivery.RemoveWorkspacePushAccountAsync",
            true,
            new object[] { tenantId }, ct);

    /// <summary>
    /// Only the id is sent; which item is replayed and how is decided by the operation behind the
    /// key.
    /// </summary>
    public Task<ActionResult> ReplayAsync(StaffActor actor, long id, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>(
            "MessagingDelivery.ReplayAsync",
            true,
            new object[] { id }, ct);

    /// <summary>
    /// The confirmation flag and note travel with the log id in that order. The note is
    /// non-nullable in the signature, but an empty string is not rejected here.
    /// </summary>
    public Task<ActionResult> RequeueAsync(StaffActor actor, long notificationLogId,
        bool providerConfirmedNotDelivered, string note, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>(
            "MessagingDelivery.RequeueAsync",
            false,
            new object[] { notificationLogId, providerConfirmedNotDelivered, note }, ct);

    public Task<ActionResult> ResumeAsync(StaffActor actor, long id, string reason, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>(
            "MessagingDelivery.ResumeAsync",
            true,
            new object[] { id, reason }, ct);

    /// <summary>
    /// Both thresholds arrive as raw text and are not parsed in this method. OutageSettingsAsync
    /// reads them back as ints, so any conversion happens outside this method.
    /// </summary>
    public Task<ActionResult> SaveOutageSettingsAsync(StaffActor actor, string minMessages, string failurePercent, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>(
            "MessagingDelivery.SaveOutageSettingsAsync",
            true,
            new object[] { minMessages, failurePercent }, ct);

    /// <summary>
    /// serviceAccountJson is forwarded as one opaque string; nothing here parses the JSON or checks
    /// its shape.
    /// </summary>
    public Task<ActionResult> SavePushAccountAsync(StaffActor actor, bool isEnabled, string projectId, string serviceAccountJson, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>(
            "MessagingDelivery.SavePushAccountAsync#actor-isEnabled-projectId-serviceAccountJson-ct",
            true,
            new object[] { isEnabled, projectId, serviceAccountJson }, ct);

    /// <summary>
    /// The key lists the parameter names in declaration order, and the array follows the same order
    /// without actor, so productId comes first.
    /// </summary>
    public Task<ActionResult> SavePushAccountAsync(StaffActor actor, short? productId, bool isEnabled, string projectId, string serviceAccountJson, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>(
            "MessagingDelivery.SavePushAccountAsync#actor-productId-isEnabled-projectId-serviceAccountJson-ct",
            true,
            new object[] { productId, isEnabled, projectId, serviceAccountJson }, ct);

    /// <summary>
    /// Same fields as the product-level save, but scoped by tenantId and sent under its own key.
    /// </summary>
    public Task<ActionResult> SaveWorkspacePushAccountAsync(StaffActor actor, Guid tenantId, bool isEnabled, string projectId, string serviceAccountJson, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>(
            "MessagingDelivery.SaveWorkspacePushAccountAsync",
            true,
            new object[] { tenantId, isEnabled, projectId, serviceAccountJson }, ct);

    public Task<ActionResult> SendInAppTestAsync(StaffActor actor, Guid tenantId, string address, string subject, string body, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>(
            "MessagingDelivery.SendInAppTestAsync",
            true,
            new object[] { tenantId, address, subject, body }, ct);

    public Task<ActionResult> SendPushTestAsync(StaffActor actor, Guid tenantId, string address, string subject, string body, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>(
            "MessagingDelivery.SendPushTestAsync",
            true,
            new object[] { tenantId, address, subject, body }, ct);

    /// <summary>
    /// eventCode may be null and is still sent as the fifth element, so the array always holds five
    /// entries.
    /// </summary>
    public Task<ActionResult> SendTestAsync(StaffActor actor, Guid tenantId, string channel, string address, string body,
        string? eventCode, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>(
            "MessagingDelivery.SendTestAsync",
            true,
            new object[] { tenantId, channel, address, body, eventCode }, ct);

    /// <summary>
    /// The inbound id and reason are sent in that order; the reason string is not checked for
    /// emptiness here.
    /// </summary>
    public Task<ActionResult> SuppressFromInboundAsync(StaffActor actor, long inboundId, string reason, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>(
            "MessagingDelivery.SuppressFromInboundAsync",
            false,
            new object[] { inboundId, reason }, ct);

    public Task<IReadOnlyList<SuppressedAddressDto>> SuppressedAsync(CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<SuppressedAddressDto>>(
            "MessagingDelivery.SuppressedAsync",
            false,
            Array.Empty<object>(), ct);

    /// <summary>
    /// This overload's key ends in its own parameter list, so it stays distinct from the productId
    /// variant below.
    /// </summary>
    public Task<ActionResult> TestPushAccountAsync(StaffActor actor, string deviceToken, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>(
            "MessagingDelivery.TestPushAccountAsync#actor-deviceToken-ct",
            true,
            new object[] { deviceToken }, ct);

    /// <summary>
    /// productId goes first in the array, ahead of the device token, matching its place in the
    /// signature.
    /// </summary>
    public Task<ActionResult> TestPushAccountAsync(StaffActor actor, short? productId, string deviceToken, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>(
            "MessagingDelivery.TestPushAccountAsync#actor-productId-deviceToken-ct",
            true,
            new object[] { productId, deviceToken }, ct);

    /// <summary>
    /// Unlike most calls here, this one takes no actor; only the id is sent.
    /// </summary>
    public Task<TestMessageResultDto?> TestResultAsync(long id, CancellationToken ct = default)
        => _gw.CallAsync<TestMessageResultDto?>(
            "MessagingDelivery.TestResultAsync",
            true,
            new object[] { id }, ct);

    public Task<ActionResult> TestWorkspacePushAccountAsync(StaffActor actor, Guid tenantId, string deviceToken, CancellationToken ct = default)
        => _gw.CallAsync<ActionResult>(
            "MessagingDelivery.TestWorkspacePushAccountAsync",
            true,
            new object[] { tenantId, deviceToken }, ct);

    /// <summary>
    /// A null productId is sent as a null element, and the choice of what that matches belongs to
    /// the operation behind the key.
    /// </summary>
    public Task<IReadOnlyList<UnresolvedMessageDto>> UnresolvedAsync(short? productId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<UnresolvedMessageDto>>(
            "MessagingDelivery.UnresolvedAsync",
            false,
            new object[] { productId }, ct);

    /// <summary>
    /// The boolean is boxed as the single array element; this method adds no filtering of its own.
    /// </summary>
    public Task<IReadOnlyList<UsageReconciliationDto>> UsageAsync(bool discrepanciesOnly, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<UsageReconciliationDto>>(
            "MessagingDelivery.UsageAsync",
            false,
            new object[] { discrepanciesOnly }, ct);

    /// <summary>
    /// A null status is forwarded unchanged, so this method never picks a default filter.
    /// </summary>
    public Task<IReadOnlyList<WebhookEventDto>> WebhooksAsync(string? status, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<WebhookEventDto>>(
            "MessagingDelivery.WebhooksAsync",
            false,
            new object[] { status }, ct);

    public Task<PushAccountDto?> WorkspacePushAccountAsync(Guid tenantId, CancellationToken ct = default)
        => _gw.CallAsync<PushAccountDto?>(
            "MessagingDelivery.WorkspacePushAccountAsync",
            false,
            new object[] { tenantId }, ct);

    /// <summary>
    /// As with ExemptionsAsync, the Id and Name labels exist only at compile time; each element's
    /// position in the tuple is what gives it meaning.
    /// </summary>
    public Task<IReadOnlyList<(Guid Id, string Name)>> WorkspacesAsync(short? productId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<(Guid, string)>>(
            "MessagingDelivery.WorkspacesAsync",
            false,
            new object[] { productId }, ct);
}
