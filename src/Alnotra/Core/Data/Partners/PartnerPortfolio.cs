using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Partners;

public sealed record PartnerInviteResult(Guid InvitationId, string Link);

/// <summary>One portfolio company joined to its order-backed plan/MRR and its payment standing.</summary>
public sealed record PortfolioRow(long Id, Guid OrganisationId, string Code, string Name, Guid? AgentUserId, string Agent, DateTime StartedAtUtc, bool Credited, string? Plan = null, decimal Mrr = 0, string? PaymentState = null, int? DaysOverdue = null, bool Commissioning = false, DateTime? CommissionEndsAtUtc = null, bool StillActive = true);
/// <summary>
/// PaidRevenue is a decimal, which keeps currency amounts exact in base ten where double would
/// round them.
/// </summary>
public sealed record TierMetrics(int ActiveCustomers, int NewCustomers, decimal PaidRevenue);

/// <summary>
/// Each operation name comes from nameof, so renaming this class or any method changes the string
/// the gateway receives, for example "PartnerTeamService.MembersAsync". The second gateway argument
/// is true on every call that returns a Result and false on every plain query, and new methods
/// should keep that split. Values go to the gateway in the order listed in each array, so
/// reordering them changes what is sent.
/// </summary>
public sealed class PartnerTeamService(IOpsGateway gw)
{
    /// <summary>
    /// A public const is copied into callers when they compile, so a new value only reaches other
    /// assemblies once they are rebuilt.
    /// </summary>
    public const int InvitationDays = 7;

    /// <summary>The partner's agent directory with aggregates.</summary>
    public Task<IReadOnlyList<PartnerMember>> MembersAsync(Guid partnerId, CancellationToken ct = default) => gw.CallAsync<IReadOnlyList<PartnerMember>>($"{nameof(PartnerTeamService)}.{nameof(MembersAsync)}", false, [partnerId], ct);

    public Task<IReadOnlyList<PartnerInvite>> InvitationsAsync(Guid partnerId, CancellationToken ct = default) => gw.CallAsync<IReadOnlyList<PartnerInvite>>($"{nameof(PartnerTeamService)}.{nameof(InvitationsAsync)}", false, [partnerId], ct);

    public Task<Result<PartnerInviteResult>> InviteAsync(Guid partnerId, Guid inviterUserId, string inviterRole, string fullName, string mobile, string? email, string role, string identityUrl, CancellationToken ct = default) => gw.CallAsync<Result<PartnerInviteResult>>($"{nameof(PartnerTeamService)}.{nameof(InviteAsync)}", true, [partnerId, inviterRole, fullName, mobile, email, role, identityUrl], ct);

    public Task<Result> RevokeInvitationAsync(Guid partnerId, Guid invitationId, string actorRole, CancellationToken ct = default) => gw.CallAsync<Result>($"{nameof(PartnerTeamService)}.{nameof(RevokeInvitationAsync)}", true, [partnerId, invitationId, actorRole], ct);

    public Task<Result> ChangeRoleAsync(Guid partnerId, string actorRole, Guid membershipId, string role, CancellationToken ct = default) => gw.CallAsync<Result>($"{nameof(PartnerTeamService)}.{nameof(ChangeRoleAsync)}", true, [partnerId, actorRole, membershipId, role], ct);

    public Task<Result> SetMemberActiveAsync(Guid partnerId, Guid actorUserId, string actorRole, Guid membershipId, bool active, CancellationToken ct = default) => gw.CallAsync<Result>($"{nameof(PartnerTeamService)}.{nameof(SetMemberActiveAsync)}", true, [partnerId, actorRole, membershipId, active], ct);

    /// <summary>
    /// A null agentUserId still takes the third slot of the array, so actorRole stays fourth
    /// whether or not an agent is given.
    /// </summary>
    public Task<Result> AssignAgentAsync(Guid partnerId, long portfolioId, Guid? agentUserId, string actorRole, CancellationToken ct = default) => gw.CallAsync<Result>($"{nameof(PartnerTeamService)}.{nameof(AssignAgentAsync)}", true, [partnerId, portfolioId, agentUserId, actorRole], ct);

    /// <summary>
    /// When agentUserId is left out, null fills its slot rather than dropping it, so the gateway
    /// always receives two values here.
    /// </summary>
    public Task<IReadOnlyList<PortfolioRow>> PortfolioAsync(Guid partnerId, Guid? agentUserId = null, CancellationToken ct = default) => gw.CallAsync<IReadOnlyList<PortfolioRow>>($"{nameof(PartnerTeamService)}.{nameof(PortfolioAsync)}", false, [partnerId, agentUserId], ct);

    /// <summary>Ends a seat's portfolio row as of now.</summary>
    public Task<Result> EndPortfolioAsync(Guid partnerId, long portfolioId, string actorRole, CancellationToken ct = default) => gw.CallAsync<Result>($"{nameof(PartnerTeamService)}.{nameof(EndPortfolioAsync)}", true, [partnerId, portfolioId, actorRole], ct);

    /// <summary>The portal's own "add a company" — starts a seat for a company the identity
    /// has already created.</summary>
    public Task<Result<PartnerPortfolio>> AddToPortfolioAsync(Guid partnerId, string organisationCode, Guid? agentUserId, Guid by, bool byStaff, string? actorRole = null, CancellationToken ct = default) => gw.CallAsync<Result<PartnerPortfolio>>($"{nameof(PartnerTeamService)}.{nameof(AddToPortfolioAsync)}", true, [partnerId, organisationCode, agentUserId, byStaff, actorRole], ct);

    /// <summary>The companies a caller services — every company for owner/admin, or just
    /// the ones assigned to them for an agent.</summary>
    public Task<IReadOnlyList<Guid>> ServicedAsync(Guid partnerId, Guid userId, string role, CancellationToken ct = default) => gw.CallAsync<IReadOnlyList<Guid>>($"{nameof(PartnerTeamService)}.{nameof(ServicedAsync)}", false, [partnerId, role], ct);

    /// <summary>The caller's active membership role on a partner, or null when they hold
    /// none.</summary>
    public Task<string?> RoleOfAsync(Guid partnerId, Guid userId, CancellationToken ct = default) => gw.CallAsync<string?>($"{nameof(PartnerTeamService)}.{nameof(RoleOfAsync)}", false, [partnerId], ct);

    /// <summary>Who commissions an organisation's work: the partner whose portfolio holds
    /// the company's credited seat, or null when no partner earns commission on it.</summary>
    public Task<Guid?> ServicingPartnerAsync(Guid organisationId, CancellationToken ct = default) => gw.CallAsync<Guid?>($"{nameof(PartnerTeamService)}.{nameof(ServicingPartnerAsync)}", false, [organisationId], ct);

    /// <summary>Credited companies no agent owns yet — the roster agents can take.</summary>
    public Task<IReadOnlyList<(Guid OrganisationId, string Code, string Name)>> UnassignedCreditedAsync(Guid partnerId, CancellationToken ct = default) => gw.CallAsync<IReadOnlyList<(Guid OrganisationId, string Code, string Name)>>($"{nameof(PartnerTeamService)}.{nameof(UnassignedCreditedAsync)}", false, [partnerId], ct);

    /// <summary>The commission-worth-a-call board.</summary>
    public Task<IReadOnlyList<WorthACallRow>> WorthACallAsync(Guid partnerId, Guid userId, string role, CancellationToken ct = default) => gw.CallAsync<IReadOnlyList<WorthACallRow>>($"{nameof(PartnerTeamService)}.{nameof(WorthACallAsync)}", false, [partnerId, role], ct);

    /// <summary>How a company is faring right now — plan, recorded spend, overdue days,
    /// license use, the open ticket and every suggestion — per organisation.</summary>
    public Task<IReadOnlyDictionary<Guid, ServicedFacts>> FactsAsync(Guid partnerId, IReadOnlyCollection<Guid> organisationIds, CancellationToken ct = default) => gw.CallAsync<IReadOnlyDictionary<Guid, ServicedFacts>>($"{nameof(PartnerTeamService)}.{nameof(FactsAsync)}", false, [partnerId, organisationIds], ct);
}
