using Alnotra.Core.Common.Results;
using Alnotra.Core.Common.Time;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Lifecycle;

/// <summary>
/// The request to start a closure, passed to the ops side over the gateway.
/// </summary>
public sealed record OwnerClosureStart(
    Guid OwnerUserId,
    Guid OrganisationId,
    OffboardingScope Scope,
    Guid? TenantId,
    string Reason,
    string? Detail,
    string? Competitor,
    string Confirmation,
    Guid ChallengeId,
    string Code);

/// <summary>
/// What the <em>your closures</em> view shows one closure: the record, plain-English copy, its
/// workspaces, the export, and whether the owner may still cancel it.
/// </summary>
public sealed record OwnerClosureView(
    Offboarding Record,
    string What,
    IReadOnlyList<OffboardingWorkspaceRow> Workspaces,
    ExportRow Export,
    bool CanCancel,
    string? CancelBlockedReason);

/// <summary>
/// The tenant-admin's closure commands, as gateway calls to the ops side.
/// </summary>
public sealed class OwnerClosureService
{
    /// <summary>The email template a started closure sends.</summary>
    public const string TemplateCode = "ClosureStarted";

    /// <summary>
    /// The commands, StartAsync and CancelAsync, pass true as the second gateway argument, and the
    /// read passes false. Action and CancelBlocked are static and never touch the gateway. For an
    /// organisation and a tenant, Action gives "closure:", the organisation as 32 hex digits, a
    /// colon, then the tenant in the same form. Without a tenant, the key ends after the
    /// organisation.
    /// </summary>
    private readonly IOpsGateway _gw;
    /// <summary>
    /// The gateway is not null-checked here either. CancelBlocked checks the stage first, then who
    /// requested the closure, then the cancel window, and the first reason that applies wins. A
    /// closure with no cancel window end is never blocked by time.
    /// </summary>
    public OwnerClosureService(IOpsGateway gw) => _gw = gw;

    /// <summary>
    /// Stop a closure. The ops side decides whether the closure can still be cancelled.
    /// </summary>
    public Task<Result<string>> CancelAsync(Guid ownerUserId, Guid organisationId, Guid offboardingId,
        string? reason, CancellationToken ct = default)
        => _gw.CallAsync<Result<string>>("OwnerClosureService.CancelAsync", true, [offboardingId, reason], ct);

    /// <summary>
    /// Every closure the ops side permits this organisation to see.
    /// </summary>
    public Task<IReadOnlyList<OwnerClosureView>> ForOrganisationAsync(
        Guid organisationId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<OwnerClosureView>>("OwnerClosureService.ForOrganisationAsync", false, [], ct);

    /// <summary>
    /// Start the closure the challenge confirms.
    /// </summary>
    public Task<Result<Offboarding>> StartAsync(OwnerClosureStart i, CancellationToken ct = default)
        => _gw.CallAsync<Result<Offboarding>>("OwnerClosureService.StartAsync", true, [i], ct);

    /// <summary>
    /// The action key for an organisation's closure, narrowed to one tenant when one is given.
    /// </summary>
    public static string Action(Guid organisationId, Guid? tenantId) =>
        "closure:" + organisationId.ToString("N")
        + (tenantId is { } t ? ":" + t.ToString("N") : "");

    /// <summary>
    /// Why a closure can no longer be cancelled, or <c>null</c> while it still can.
    /// </summary>
    public static string? CancelBlocked(Offboarding off, DateTime nowUtc) => off.Stage switch
    {
        _ when off.Stage is not (OffboardingStage.CoolingOff or OffboardingStage.Started
            or OffboardingStage.Running or OffboardingStage.Done)
            => $"The closure is {off.Stage}.",
        _ when off.RequestedVia != OffboardingVia.Owner
            => "Alnotra started this closure. Contact support to reactivate.",
        _ when off.CancelWindowUntilUtc is { } end && nowUtc > end
            => "The cancel window ended on " + Ist.Format(end) + ". Contact support to reactivate.",
        _ => null,
    };
}
