/*
 * Runs partner-portal lead and customer operations by forwarding each call, named
 * "PartnerPortalService.<method>", to the injected gateway with its argument array. The three
 * reads pass false as the flag, and the two lead changes pass true.
 */
using Alnotra.Core.Common.Enums; using Alnotra.Core.Common.Results; using Alnotra.Core.Data.Entities; namespace Alnotra.Core.Data.Partners;

public sealed class PartnerPortalService(Alnotra.Ops.Contracts.IOpsGateway gw)
{
    /// <summary>
    /// Fixed order of the eight case statuses: Created through Closed, then Rejected and Cancelled.
    /// </summary>
    public static readonly CaseStatus[] Stages = [CaseStatus.Created, CaseStatus.InProgress, CaseStatus.DocsPending, CaseStatus.Submitted, CaseStatus.Disbursed, CaseStatus.Closed, CaseStatus.Rejected, CaseStatus.Cancelled];

    /// <summary>
    /// A null stage is passed through as null in the arguments.
    /// </summary>
    public Task<IReadOnlyList<PartnerLead>> LeadsAsync(Guid partnerId, CaseStatus? stage, CancellationToken ct = default) => gw.CallAsync<IReadOnlyList<PartnerLead>>("PartnerPortalService.LeadsAsync", false, [partnerId, stage], ct);
    /// <summary>
    /// Neither partnerId nor userId is in the argument array; only the lead's five details are
    /// sent.
    /// </summary>
    public Task<Result<CaseItem>> AddLeadAsync(Guid partnerId, Guid userId, string name, string mobile,
        string? business, string? city, string? notes, CancellationToken ct = default) => gw.CallAsync<Result<CaseItem>>("PartnerPortalService.AddLeadAsync", true, [name, mobile, business, city, notes], ct);

    public Task<Result> MoveLeadAsync(Guid partnerId, Guid caseId, CaseStatus stage,
        string? note, Guid userId, CancellationToken ct = default) => gw.CallAsync<Result>("PartnerPortalService.MoveLeadAsync", true, [caseId, stage, note], ct);

    public Task<IReadOnlyList<PartnerCustomerRow>> CustomersAsync(Guid partnerId,
        CancellationToken ct = default) => gw.CallAsync<IReadOnlyList<PartnerCustomerRow>>("PartnerPortalService.CustomersAsync", false, [partnerId], ct);

    public Task<PartnerHome> HomeAsync(Guid partnerId, CancellationToken ct = default) => gw.CallAsync<PartnerHome>("PartnerPortalService.HomeAsync", false, [partnerId], ct);
}
