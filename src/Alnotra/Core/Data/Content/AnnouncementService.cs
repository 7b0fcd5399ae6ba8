/*
 * Forwards announcement dismissal and a workspace's announcement list to the ops gateway. Each
 * call is named by a fixed string, and its arguments are packed into an object array.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Content;

/// <summary>
/// Reads and dismisses announcements for a workspace.
/// </summary>
public sealed class AnnouncementService
{
    private readonly IOpsGateway _gw;
    public AnnouncementService(IOpsGateway gw) => _gw = gw;

    /// <summary>
    /// Resolves to the gateway's bool and passes true as the gateway's second argument, where the
    /// list read passes false.
    /// </summary>
    public Task<bool> DismissAsync(int announcementId, Guid userId, CancellationToken ct = default) =>
        _gw.CallAsync<bool>("AnnouncementService.DismissAsync", true, new object[] { announcementId }, ct);

    public Task<IReadOnlyList<AnnouncementView>> ForTenantAsync(Guid tenantId, Guid? userId, string? role, CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyList<AnnouncementView>>("AnnouncementService.ForTenantAsync", false, new object[] { tenantId }, ct);
}
