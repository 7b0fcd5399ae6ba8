using Alnotra.Core.Common.Results;
using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops;

/// <summary>The assist consent policy and the decision it drives.</summary>
public sealed class AssistPolicyService(IOpsGateway gw)
{
    /// <summary>The organisation's consent policy.</summary>
    public async Task<AssistConsentPolicy> EffectiveAsync(Guid organisationId, Guid? tenantId, CancellationToken ct = default)
        => await gw.CallAsync<AssistConsentPolicy>(nameof(AssistPolicyService)+"."+nameof(EffectiveAsync), false, new object?[]{ tenantId }, ct);

    /// <summary>The consent policies, as rows.</summary>
    public async Task<IReadOnlyList<AssistPolicyRow>> ListAsync(Guid organisationId, CancellationToken ct = default)
        => await gw.CallAsync<IReadOnlyList<AssistPolicyRow>>(nameof(AssistPolicyService)+"."+nameof(ListAsync), false, Array.Empty<object?>(), ct);

    /// <summary>Record the policy.</summary>
    public async Task<Result> SetAsync(Guid organisationId, Guid? tenantId, AssistConsentPolicy? policy, Guid userId,
                                       string? ipAddress = null, CancellationToken ct = default)
        => await gw.CallAsync<Result>(nameof(AssistPolicyService)+"."+nameof(SetAsync), true, new object?[]{ tenantId, policy, ipAddress }, ct);

    /// <summary>
    /// Would the consent screen show now? Standing access is never asked for, the read-only
    /// policy asks only for a write, and anything else is always asked. An explicit scope, or
    /// one asking for extras, is asked for whatever the policy.
    /// </summary>
    public static bool RequiresConsent(AssistConsentPolicy policy, bool write, bool explicitScope, bool hasExtras)
        => explicitScope || hasExtras || policy switch
        {
            AssistConsentPolicy.NotRequired => false,
            AssistConsentPolicy.RequiredForWrite => write,
            _ => true,
        };

    /// <summary>The policy in the words the operator picks it by.</summary>
    public static string Describe(AssistConsentPolicy p) => p switch
    {
        AssistConsentPolicy.RequiredForWrite => "Ask only before changes (read-only visits go ahead)",
        AssistConsentPolicy.NotRequired      => "Never ask (standing access)",
        _                                    => "Always ask",
    };
}

/// <summary>
/// A partner's assist request, sent for the organisation's decision.
/// </summary>
public sealed class AssistRequestService(IOpsGateway gw)
{
    /// <summary>Assist requests, filtered by organisation, tenant, partner or kind.</summary>
    public async Task<IReadOnlyList<AssistRequestRow>> ListAsync(Guid? organisationId = null, Guid? tenantId = null, Guid? partnerId = null,
        Guid? requestedBy = null, AssistRequestKind? kind = null, int take = 100, CancellationToken ct = default)
        => await gw.CallAsync<IReadOnlyList<AssistRequestRow>>(nameof(AssistRequestService)+"."+nameof(ListAsync), false, new object?[]{ organisationId, tenantId, partnerId, requestedBy, kind, take }, ct);

    /// <summary>
    /// Approve or decline a specific request.
    /// </summary>
    public async Task<Result<AssistRequestRow>> DecideAsync(Guid organisationId, Guid requestId, Guid userId,
        bool approve, string? note, string? ipAddress = null, CancellationToken ct = default)
        => await gw.CallAsync<Result<AssistRequestRow>>(nameof(AssistRequestService)+"."+nameof(DecideAsync), true, new object?[]{ requestId, approve, note, ipAddress }, ct);

    /// <summary>
    /// What a partner asks for: <paramref name="write"/> chooses read-only or read/write, and
    /// the window comes from <paramref name="hours"/>.
    /// </summary>
    public async Task<Result<AssistConsentRequest>> PartnerAsync(Guid partnerId, Guid userId, string role,
        Guid organisationId, string reason, bool write, int hours, string scopeCode, CancellationToken ct = default)
        => await gw.CallAsync<Result<AssistConsentRequest>>(nameof(AssistRequestService)+"."+nameof(PartnerAsync), false, new object?[]{ partnerId, role, organisationId, reason, write, hours, scopeCode }, ct);

    /// <summary>An organisation's own pending assist requests.</summary>
    public async Task<IReadOnlyList<AssistRequestRow>> PendingAsync(Guid organisationId, CancellationToken ct = default)
        => await gw.CallAsync<IReadOnlyList<AssistRequestRow>>(nameof(AssistRequestService)+"."+nameof(PendingAsync), false, Array.Empty<object?>(), ct);

    /// <summary>The partner withdrawing their own request.</summary>
    public async Task<Result> WithdrawAsync(Guid requestId, Guid requesterUserId, CancellationToken ct = default)
        => await gw.CallAsync<Result>(nameof(AssistRequestService)+"."+nameof(WithdrawAsync), true, new object?[]{ requestId }, ct);
}
