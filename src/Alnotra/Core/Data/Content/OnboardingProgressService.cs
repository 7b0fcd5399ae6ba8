using Alnotra.Core.Common.Results;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Content;

/// <summary>
/// A workspace's onboarding progress, written through the ops gateway.
/// </summary>
public sealed class OnboardingProgressService
{
    /// <summary>
    /// The same call both puts the guide away and brings it back. The dismissed flag decides which.
    /// </summary>
    private readonly IOpsGateway _gw;
    public OnboardingProgressService(IOpsGateway gw) => _gw = gw;

    /// <summary>Put the guide away, or bring it back — in the owner's hands either way.</summary>
    public Task<Result> DismissAsync(Guid tenantId, bool dismissed, CancellationToken ct = default) =>
        _gw.CallAsync<Result>("OnboardingProgressService.DismissAsync", true, new object[] { tenantId, dismissed }, ct);
}
