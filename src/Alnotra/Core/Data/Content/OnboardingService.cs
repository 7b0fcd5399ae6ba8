using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Content;

/// <summary>
/// A workspace's onboarding checklist, read through the ops gateway.
/// </summary>
public sealed class OnboardingService
{
    private readonly IOpsGateway _gw;
    public OnboardingService(IOpsGateway gw) => _gw = gw;

    /// <summary>
    /// The gateway's answer is read as a ChecklistView, so both sides must agree on that shape.
    /// </summary>
    public Task<ChecklistView> ProgressAsync(Guid tenantId, CancellationToken ct = default) =>
        _gw.CallAsync<ChecklistView>("OnboardingService.ProgressAsync", false, new object[] { tenantId }, ct);
}
