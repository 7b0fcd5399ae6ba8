using Alnotra.Core.Common.Results;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Lifecycle;

/// <summary>The hand-off notes for one tenant, or one partner's activated tenants since a cut-off.</summary>
public sealed record OnboardingHandoverRow(
    long Id,
    Guid TenantId,
    string Workspace,
    DateOnly? WorkEndedOn,
    string? TrainedContactName,
    string? TrainedContactRole,
    string WhatWasDone,
    string WhatWasLeft,
    int? ActivationDone,
    int? ActivationTotal,
    string AuthorName,
    DateTime CreatedAtUtc);

/// <summary>
/// Read-only access to onboarding hand-off notes, as gateway calls to the ops side.
/// </summary>
public sealed class OnboardingHandoverService
{
    /// <summary>
    /// The hand-off's identifier on the admin-command audit rail.
    /// </summary>
    public const string Category = "onboarding_handover";

    /// <summary>
    /// Each method is one gateway call and does no local filtering or caching, so an empty list is
    /// whatever the ops side returns. The string keys name ops-side operations, so renaming a
    /// method here leaves its key unchanged.
    /// </summary>
    private readonly IOpsGateway _gw;
    /// <summary>
    /// The gateway is not null-checked, so a null one fails only on the first call.
    /// </summary>
    public OnboardingHandoverService(IOpsGateway gw) => _gw = gw;

    /// <summary>
    /// The hand-off notes for this tenant, if any exist.
    /// </summary>
    public Task<IReadOnlyList<OnboardingHandoverRow>> ForTenantAsync(Guid tenantId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<OnboardingHandoverRow>>("OnboardingHandoverService.ForTenantAsync", false, [tenantId], ct);

    /// <summary>
    /// One partner's batch query: the hand-off notes for its tenants, optionally limited to those since
    /// <paramref name="sinceUtc"/>.
    /// </summary>
    public Task<IReadOnlyList<OnboardingHandoverRow>> ForPartnerAsync(
        Guid partnerId, DateTime? sinceUtc = null, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<OnboardingHandoverRow>>("OnboardingHandoverService.ForPartnerAsync", false,
            [partnerId, sinceUtc], ct);
}
