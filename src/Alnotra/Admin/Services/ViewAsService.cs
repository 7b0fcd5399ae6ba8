using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>The operator's session-scoped support impersonation — DATA-ONLY.</summary>
public sealed class ViewAsService(IOpsGateway gw)
{
    /// <summary>The 30-minute cap.</summary>
    public const int Minutes = 30;

    /// <summary>The route prefix of the view-as pages.</summary>
    public const string PathPrefix = "/view-as";

    /// <summary>The live session for a tenant, if any.</summary>
    public Task<Alnotra.Core.Data.Entities.ImpersonationSession?> ActiveAsync(Guid staffUserId, Guid tenantId, CancellationToken ct = default) => gw.CallAsync<Alnotra.Core.Data.Entities.ImpersonationSession?>(nameof(ViewAsService) + "." + nameof(ActiveAsync), false, [tenantId], ct);

    /// <summary>Ends the tenant's live session, if any.</summary>
    public Task<ActionResult> EndAsync(StaffActor actor, Guid tenantId, CancellationToken ct = default) => gw.CallAsync<ActionResult>(nameof(ViewAsService) + "." + nameof(EndAsync), true, [tenantId], ct);

    /// <summary>Records a page visit within a session.</summary>
    public Task PageViewedAsync(StaffActor actor, Alnotra.Core.Data.Entities.ImpersonationSession session, string section, CancellationToken ct = default) => gw.RunAsync(nameof(ViewAsService) + "." + nameof(PageViewedAsync), false, [session, section], ct);

    /// <summary>The reconstructed view.</summary>
    public Task<ConsoleSnapshot> SnapshotAsync(Guid tenantId, CancellationToken ct = default) => gw.CallAsync<ConsoleSnapshot>(nameof(ViewAsService) + "." + nameof(SnapshotAsync), false, [tenantId], ct);

    /// <summary>Starts a session for a tenant, with a reason and an optional case token.</summary>
    public Task<(ActionResult Result, Alnotra.Core.Data.Entities.ImpersonationSession? Session)> StartAsync(StaffActor actor, Guid tenantId, string reason, string? caseToken, CancellationToken ct = default) => gw.CallAsync<(ActionResult,Alnotra.Core.Data.Entities.ImpersonationSession?)>(nameof(ViewAsService) + "." + nameof(StartAsync), true, [tenantId, reason, caseToken], ct);
}
