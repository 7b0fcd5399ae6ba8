/*
 * Lists a partner's product links through one gateway call that sends the partner id and role;
 * userId is accepted but not sent.
 */
using Alnotra.Core.Common.Enums; using Alnotra.Core.Common.Results; using Alnotra.Core.Data.Entities; namespace Alnotra.Core.Data.Partners;

public sealed class PartnerServicingService(Alnotra.Ops.Contracts.IOpsGateway gw)
{
    public Task<IReadOnlyList<PartnerProductLink>> ProductLinksAsync(Guid partnerId,
        Guid userId, string role, CancellationToken ct = default) => gw.CallAsync<IReadOnlyList<PartnerProductLink>>("PartnerServicingService.ProductLinksAsync", false, [partnerId, role], ct);
}
