/*
 * Lets a console user view and clear a workspace's in-app inbox by forwarding every call to the
 * ops gateway under a "ConsoleInbox." operation name, with the tenant and, where needed, the
 * message id as arguments. The class keeps no state of its own, so every call reaches the gateway.
 * Pages, counts and read or dismissed flags come back exactly as the gateway reports them.
 */
using Alnotra.Ops.Contracts;
using Inbox = Alnotra.Messaging.Contracts.InAppInboxDto;

namespace Alnotra.Console.Services;

/// <summary>The in-app inbox of a workspace, read through the ops gateway.
/// The console is only a viewer: read / dismiss state is recorded in Core,
/// never on the console.</summary>
public sealed class ConsoleInbox(IOpsGateway gw)
{
    /// <summary>Rows per page.</summary>
    public const int PageSize = 25;

    /// <summary>The inbox is always available on the console.</summary>
    public bool Available => true;

    /// <summary>
    /// Dismisses every message of the tenant in a single gateway call rather than one call per
    /// message, and reports the outcome as an ActionResult.
    /// </summary>
    public Task<ActionResult> DismissAllAsync(ConsoleActor actor, Guid tenantId, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("ConsoleInbox.DismissAllAsync", true, [tenantId], ct);

    /// <summary>
    /// Dismisses one message, named by its numeric id within the tenant.
    /// </summary>
    public Task<ActionResult> DismissAsync(ConsoleActor actor, Guid tenantId, long messageId, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("ConsoleInbox.DismissAsync", true, [tenantId, messageId], ct);

    /// <summary>One page of the member's own inbox, read / dismissed flags
    /// included.</summary>
    public Task<Inbox> PageAsync(ConsoleActor actor, Guid tenantId, int page, bool includeDismissed, CancellationToken ct = default)
        => gw.CallAsync<Inbox>("ConsoleInbox.PageAsync", false, [tenantId, page, includeDismissed], ct);

    /// <summary>
    /// Marks every message of the tenant as read in a single gateway call, the read counterpart of
    /// DismissAllAsync.
    /// </summary>
    public Task<ActionResult> ReadAllAsync(ConsoleActor actor, Guid tenantId, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("ConsoleInbox.ReadAllAsync", false, [tenantId], ct);

    public Task<ActionResult> ReadAsync(ConsoleActor actor, Guid tenantId, long messageId, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("ConsoleInbox.ReadAsync", false, [tenantId, messageId], ct);

    // ---- facade: SELECT-like reads --------------------------------------------

    public Task<int> UnreadAsync(Guid organisationId, Guid userId, CancellationToken ct = default)
        => gw.CallAsync<int>("ConsoleInbox.UnreadAsync", false, [], ct);

    /// <summary>
    /// The reply list is returned as the gateway builds it, with no filtering or sorting here.
    /// </summary>
    public Task<IReadOnlyList<InboxWorkspace>> WorkspacesAsync(Guid organisationId, Guid userId, CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<InboxWorkspace>>("ConsoleInbox.WorkspacesAsync", false, [], ct);
}
