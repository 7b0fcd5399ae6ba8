/*
 * Reads sign-up requests awaiting review by forwarding each call to the ops gateway, named as
 * service and method, with its arguments packed in order into an object array.
 */
using Alnotra.Ops.Contracts;
namespace Alnotra.Core.Data.Tenancy;

using Alnotra.Core.Data.Entities;

/// <summary>Reads sign-up requests awaiting review (held + claimed) through the ops gateway.</summary>
public sealed class SignupReviewService(IOpsGateway gw)
{
    public Task<int> HeldCountAsync(CancellationToken ct = default) =>
        gw.CallAsync<int>("SignupReviewService.HeldCountAsync", false, Array.Empty<object>(), ct);
    /// <summary>
    /// Arguments go in status, id, take order, and a null status or id is passed through unchanged.
    /// </summary>
    public Task<IReadOnlyList<SignupReviewRow>> ListAsync(SignupReviewStatus? status, Guid? id = null, int take = 200, CancellationToken ct = default) =>
        gw.CallAsync<IReadOnlyList<SignupReviewRow>>("SignupReviewService.ListAsync", false, new object[] { status, id, take }, ct);
}
