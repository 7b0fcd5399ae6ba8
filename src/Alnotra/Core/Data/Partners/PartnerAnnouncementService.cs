/*
 * Fetches announcements for a partner through one gateway call that sends only the partner id and
 * role; the userId parameter is not forwarded.
 */
using Alnotra.Core.Common.Enums; using Alnotra.Core.Data.Content; namespace Alnotra.Core.Data.Partners;

public sealed class PartnerAnnouncementService(Alnotra.Ops.Contracts.IOpsGateway gw)
{
    /// <summary>Announcements addressed to a partner and their role.</summary>
    public Task<IReadOnlyList<AnnouncementView>> ForPartnerAsync(Guid partnerId, Guid? userId,
        string? partnerRole, CancellationToken ct = default) => gw.CallAsync<IReadOnlyList<AnnouncementView>>("PartnerAnnouncementService.ForPartnerAsync", false, [partnerId, partnerRole], ct);
}
