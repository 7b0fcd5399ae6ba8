/*
 * Contract for deciding an approval request by id, with the deciding user and a note, and for
 * listing approval rows by an optional status.
 */
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Approvals;

public interface IApprovalGate
{
    Task<Result> DecideAsync(Guid requestId, Guid decidedBy, bool approve, string note, CancellationToken ct = default);

    Task<IReadOnlyList<ApprovalRow>> ListAsync(ApprovalStatus? status = null, int take = 200, CancellationToken ct = default);
}
