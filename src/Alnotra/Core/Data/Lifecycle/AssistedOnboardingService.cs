/*
 * Looks up the lead prefill for an onboarding case by passing the case id to the injected gateway
 * under a fixed operation name.
 */
using System.Threading;
using System.Threading.Tasks;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Lifecycle;

/// <summary>
/// Facade over the gateway-backed assisted-onboarding lead lookup.
/// </summary>
public sealed class AssistedOnboardingService
{
    private readonly IOpsGateway _gw;

    public AssistedOnboardingService(IOpsGateway gw) { _gw = gw; }

    /// <summary>
    /// The gateway's task is returned directly, so cancellation and failures come straight from
    /// that call.
    /// </summary>
    public Task<LeadPrefill> LeadAsync(System.Guid caseId, CancellationToken ct = default) =>
        _gw.CallAsync<LeadPrefill>("AssistedOnboardingService.LeadAsync", false, new object[] { caseId }, ct);
}
