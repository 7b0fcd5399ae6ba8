/*
 * Routes every partner-support operation through one IOpsGateway as a remote call. Each method
 * names its operation with a "PartnerSupportService.<Method>" string, passes a true or false flag
 * and an object array of arguments, and returns the typed value the gateway yields. No state is
 * held besides the gateway, so these methods may be called in any order. Consent grants, session
 * starts and ends, ticket work and the owner's text-visibility setting all go through that same
 * gateway. Results come back as Result, Result<T>, row lists or plain values, as each signature
 * declares.
 */
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Approvals;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Partners;

// The partner-facing support service: consent-gated, time-boxed support for a linked
// organisation's data.
public sealed class PartnerSupportService
{
    public const string AssistSubject = "PartnerAssist";

    /// <summary>
    /// This is the only dependency. It is set once in the constructor and read by every method.
    /// </summary>
    private readonly Alnotra.Ops.Contracts.IOpsGateway _gw;
    public PartnerSupportService(Alnotra.Ops.Contracts.IOpsGateway gw) { _gw = gw; }
    /// <summary>
    /// Two-hour ceiling for a support session, exposed as a shared read-only value.
    /// </summary>
    public static readonly TimeSpan MaxSession = TimeSpan.FromHours(2);

    // Organisation-owner: issue a consent, revoke.
    public Task<Result<PartnerAssistConsent>> GrantAsync(Guid organisationId, Guid ownerUserId, int hours,
        bool allowWrite, string? note, CancellationToken ct = default)
        => _gw.CallAsync<Result<PartnerAssistConsent>>("PartnerSupportService.GrantAsync", true, [hours, allowWrite, note], ct);

    /// <summary>
    /// Sends only the consent id in the argument array, and the outcome comes back as a non-generic
    /// Result.
    /// </summary>
    public Task<Result> RevokeAsync(Guid organisationId, Guid consentId, Guid userId, CancellationToken ct = default)
        => _gw.CallAsync<Result>("PartnerSupportService.RevokeAsync", true, [consentId], ct);

    /// <summary>
    /// Both filters are optional and are passed through as given, nulls included, so the gateway
    /// receives two entries either way.
    /// </summary>
    public Task<IReadOnlyList<AssistConsentRow>> ConsentsAsync(Guid? organisationId = null,
        Guid? partnerId = null, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<AssistConsentRow>>("PartnerSupportService.ConsentsAsync", false, [organisationId, partnerId], ct);

    /// <summary>
    /// On success the Result holds a tuple that pairs the AssistSession with the GateOutcome the
    /// gateway reports.
    /// </summary>
    public Task<Result<(AssistSession, GateOutcome)>> StartAsync(Guid partnerId, Guid userId, string role,
        Guid organisationId, string? reason, bool writeMode, CancellationToken ct = default)
        => _gw.CallAsync<Result<(AssistSession, GateOutcome)>>("PartnerSupportService.StartAsync", true, [partnerId, role, organisationId, reason, writeMode], ct);

    public Task<Result> EndAsync(Guid partnerId, Guid userId, Guid sessionId, CancellationToken ct = default)
        => _gw.CallAsync<Result>("PartnerSupportService.EndAsync", true, [partnerId, sessionId], ct);

    /// <summary>
    /// Unlike EndAsync it takes no partner id, and it requires a reason string that is sent along
    /// with the session id.
    /// </summary>
    public Task<Result> StaffEndAsync(Guid sessionId, string reason, CancellationToken ct = default)
        => _gw.CallAsync<Result>("PartnerSupportService.StaffEndAsync", false, [sessionId, reason], ct);

    public Task<IReadOnlyList<AssistSessionRow>> SessionsAsync(Guid? organisationId = null,
        Guid? partnerId = null, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<AssistSessionRow>>("PartnerSupportService.SessionsAsync", false, [organisationId, partnerId], ct);

    // Live data within a support session for this partner.
    public Task<AssistView> ViewAsync(Guid partnerId, Guid userId, Guid sessionId, CancellationToken ct = default)
        => _gw.CallAsync<AssistView>("PartnerSupportService.ViewAsync", false, [partnerId, sessionId], ct);

    /// <summary>
    /// take defaults to 100 and is forwarded unchanged. A null partnerId is passed through as null.
    /// </summary>
    public Task<IReadOnlyList<AccessRefusalRow>> RefusalsAsync(Guid? partnerId, int take = 100,
        CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<AccessRefusalRow>>("PartnerSupportService.RefusalsAsync", false, [partnerId, take], ct);

    // ---- Partner client support tickets ----

    // The client tickets (cases) of the partner's clients in scope.
    public Task<IReadOnlyList<PartnerTicketRow>> QueueAsync(Guid partnerId, Guid userId, string role,
        bool openOnly = false, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<PartnerTicketRow>>("PartnerSupportService.QueueAsync", true, [partnerId, role, openOnly], ct);

    // Raise a support ticket on behalf of a client.
    public Task<Result<CaseItem>> RaiseAsync(Guid partnerId, Guid userId, string role,
        Guid? organisationId, Guid? tenantId, string subject, string? description,
        CancellationToken ct = default)
        => _gw.CallAsync<Result<CaseItem>>("PartnerSupportService.RaiseAsync", true, [partnerId, role, organisationId, tenantId, subject, description], ct);

    // A partner reply to a client ticket.
    public Task<Result> ReplyAsync(Guid partnerId, Guid userId, string role, Guid caseId, string? body,
        CancellationToken ct = default)
        => _gw.CallAsync<Result>("PartnerSupportService.ReplyAsync", true, [partnerId, role, caseId, body], ct);

    // Reads one client ticket.
    public Task<PartnerTicketDetail> TicketAsync(Guid partnerId, Guid userId, string role, Guid caseId,
        CancellationToken ct = default)
        => _gw.CallAsync<PartnerTicketDetail>("PartnerSupportService.TicketAsync", true, [partnerId, role, caseId], ct);

    // The partner's pending write-access requests on consents they hold.
    public Task<IReadOnlyList<(ApprovalRow Row, Guid OrganisationId, string Summary)>> WriteRequestsAsync(
        Guid partnerId, Guid userId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<(ApprovalRow Row, Guid OrganisationId, string Summary)>>("PartnerSupportService.WriteRequestsAsync", true, [partnerId], ct);

    // Owner setting: whether a partner can read the client's own words on a case.
    public const string ShowClientTicketTextKey = "partners.support.showClientTicketText";

    /// <summary>
    /// Uses RunAsync instead of CallAsync, so the caller gets only completion and no value. Only
    /// the show flag goes into the argument array.
    /// </summary>
    public Task SetShowClientTicketTextAsync(bool show, Guid by, CancellationToken ct = default)
        => _gw.RunAsync("PartnerSupportService.SetShowClientTicketTextAsync", true, [show], ct);

    /// <summary>
    /// Sends an empty argument array and returns the visibility setting as a bool.
    /// </summary>
    public Task<bool> ShowClientTicketTextAsync(CancellationToken ct = default)
        => _gw.CallAsync<bool>("PartnerSupportService.ShowClientTicketTextAsync", false, [], ct);
}
