/*
 * Approval decisions and listings are forwarded to the ops gateway under named operations, with
 * arguments packed positionally into an object array, and the gateway returns the typed result.
 */
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Approvals;

public sealed class ApprovalGate : IApprovalGate
{
    private readonly IOpsGateway _gw;
    public ApprovalGate(IOpsGateway gw) => _gw = gw;

    public Task<Result> DecideAsync(Guid requestId, Guid decidedBy, bool approve, string? note, CancellationToken ct = default)
        => _gw.CallAsync<Result>("approvals.decide", true, new object?[] { requestId, approve, note }, ct);

    /// <summary>
    /// A null status and the default take of 200 go through unchanged as the call's positional
    /// arguments.
    /// </summary>
    public Task<IReadOnlyList<ApprovalRow>> ListAsync(ApprovalStatus? status = null, int take = 200, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<ApprovalRow>>("approvals.list", false, new object?[] { status, take }, ct);
}

public sealed record ApprovalCheck(bool Approved, Guid RequestId, string Message);
