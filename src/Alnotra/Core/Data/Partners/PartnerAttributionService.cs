/*
 * Routes partner-attribution work to the ops gateway. It reads a workspace's attribution history
 * and lists pending approval rows for a partner. It also asks to reassign a workspace, found by
 * its code, to a partner with a reason, and completes an approved request. The two changing calls
 * pass true as the gateway flag and return Result<GateOutcome>, while the reads pass false. Each
 * call's arguments go in a positional array in the order written.
 */
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Approvals;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Partners;

/// <summary>A workspace's attribution history, as plain values. Id is set
/// only on a change request's own row; the rest link the organisation
/// so callers and partner tooling never need the EF entity.</summary>
public sealed record AttributionRow(long Id, Guid OrganisationId, string OrganisationCode, string Organisation,
    Guid PartnerId, string Partner, string? PartnerCode, AttributionSource Source, DateTime StartedAtUtc,
    DateTime? EndedAtUtc, string? Reason);

public sealed class PartnerAttributionService
{
    /// <summary>
    /// As a const, this value is compiled into every caller, so changing it requires rebuilding
    /// them.
    /// </summary>
    public const string Subject = "PartnerAttribution";
    private readonly IOpsGateway _gw;
    public PartnerAttributionService(IOpsGateway gw) { _gw = gw; }
    /// <summary>
    /// The array holds requestId then partnerId.
    /// </summary>
    public Task<Result<GateOutcome>> CompleteApprovedAsync(Guid requestId, Guid partnerId, Guid staffUserId, CancellationToken ct = default)
        => _gw.CallAsync<Result<GateOutcome>>("PartnerAttributionService.CompleteApprovedAsync", true, new object?[] { requestId, partnerId }, ct);
    /// <summary>
    /// Both filters are optional, and an unset filter is sent as null, so the array always has two
    /// positions.
    /// </summary>
    public Task<IReadOnlyList<AttributionRow>> HistoryAsync(Guid? partnerId = null, Guid? organisationId = null, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<AttributionRow>>("PartnerAttributionService.HistoryAsync", false, new object?[] { partnerId, organisationId }, ct);
    public Task<IReadOnlyList<ApprovalRow>> PendingAsync(Guid partnerId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<ApprovalRow>>("PartnerAttributionService.PendingAsync", false, new object?[] { partnerId }, ct);
    /// <summary>
    /// The array holds organisationCode, partnerId and reason, in that order.
    /// </summary>
    public Task<Result<GateOutcome>> ReassignAsync(string organisationCode, Guid partnerId, string reason, Guid staffUserId, CancellationToken ct = default)
        => _gw.CallAsync<Result<GateOutcome>>("PartnerAttributionService.ReassignAsync", true, new object?[] { organisationCode, partnerId, reason }, ct);
}
