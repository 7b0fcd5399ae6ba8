/*
 * Exposes tenant-closure operations as a thin client. Each instance method sends its arguments as
 * an object array through the injected gateway under a fixed route string and does no local work.
 * The static Next chain and ExpectedStores list are the only rules this class evaluates itself.
 */
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Lifecycle;

/// <summary>The tenant-closure state machine. Client-side: reads go through the
/// generated Ops gateway routes.</summary>
public sealed class OffboardingService
{
    public const string CertificateOwnerType = "PurgeCertificate";
    public const string SubscriptionMarker = "Offboarding";

    public const string PurgeRequestedEvent = "tenant.purge_requested";

    /// <summary>
    /// Shared by every instance method; the constructor stores it without a null check.
    /// </summary>
    private readonly Alnotra.Ops.Contracts.IOpsGateway _gw;
    public OffboardingService(Alnotra.Ops.Contracts.IOpsGateway gw) => _gw = gw;

    /// <summary>
    /// The route string must match the name the gateway resolves; false is passed here, as in
    /// ListAsync and ForOrganisationAsync, while OpenForTenantAsync passes true.
    /// </summary>
    public Task<OffboardingDetail?> DetailAsync(Guid id, CancellationToken ct = default) => _gw.CallAsync<OffboardingDetail?>("OffboardingService.DetailAsync", false, [id], ct);
    /// <summary>
    /// A null stage is sent as a null array element; any filtering by stage or openOnly happens
    /// behind the gateway.
    /// </summary>
    public Task<IReadOnlyList<OffboardingListRow>> ListAsync(OffboardingStage? stage, bool openOnly, CancellationToken ct = default) => _gw.CallAsync<IReadOnlyList<OffboardingListRow>>("OffboardingService.ListAsync", false, [stage, openOnly], ct);

    public Task<Offboarding?> OpenForTenantAsync(Guid tenantId, CancellationToken ct = default) => _gw.CallAsync<Offboarding?>("OffboardingService.OpenForTenantAsync", true, [tenantId], ct);
    public Task<IReadOnlyList<Offboarding>> ForOrganisationAsync(Guid organisationId, CancellationToken ct = default) => _gw.CallAsync<IReadOnlyList<Offboarding>>("OffboardingService.ForOrganisationAsync", false, [organisationId], ct);

    /// <summary>The next stage in the forward chain (null where there is none).</summary>
    public static OffboardingStage? Next(OffboardingStage s) => s switch
    {
        OffboardingStage.Initiated => OffboardingStage.Confirmed,
        OffboardingStage.Confirmed => OffboardingStage.ReadOnly,
        OffboardingStage.ReadOnly => OffboardingStage.Exported,
        OffboardingStage.Exported => OffboardingStage.Purged,
        _ => null,
    };

    /// <summary>Every store the enumerator must report.</summary>
    public static readonly IReadOnlyList<string> ExpectedStores = ["AlnotraCore", "AlnotraCoreLog", "Messaging", "Payments"];
}
