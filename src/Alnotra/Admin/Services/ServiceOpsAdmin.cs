using Alnotra.Core.Data;
using Alnotra.Core.Data.Content;
using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Ops;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>
/// Service-operations writes (status, incidents, jobs, sites), over the
/// internal gateway.
/// </summary>
public sealed class ServiceOpsAdmin(IOpsGateway gw)
{
    /// <summary>Save service settings under a capability.</summary>
    public Task<ActionResult> SaveSettingsAsync(
        StaffActor actor, string capability, IReadOnlyDictionary<string, string> values, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("ServiceOpsAdmin." + nameof(SaveSettingsAsync), true, [capability, values], ct);

    /// <summary>Save a custody site (id absent = new).</summary>
    public Task<(ActionResult Result, int? SiteId)> SaveSiteAsync(StaffActor actor, SiteInput input, CancellationToken ct = default) =>
        gw.CallAsync<(ActionResult Result, int? SiteId)>("ServiceOpsAdmin." + nameof(SaveSiteAsync), true, [input], ct);

    /// <summary>A site's own setting overrides.</summary>
    public Task<ActionResult> SaveSiteSettingsAsync(
        StaffActor actor, int? siteId, IReadOnlyDictionary<string, string?> values, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("ServiceOpsAdmin." + nameof(SaveSiteSettingsAsync), true, [siteId, values], ct);

    /// <summary>A change to a sub-processor's DPA cover.</summary>
    public Task<ActionResult> SaveSubProcessorDetailsAsync(
        StaffActor actor, int id, string category, bool hasDpa, DateOnly? signedOn, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("ServiceOpsAdmin." + nameof(SaveSubProcessorDetailsAsync), true, [id, category, hasDpa, signedOn], ct);

    /// <summary>Open a recorded continuity drill.</summary>
    public Task<(ActionResult Result, long? ExerciseId)> OpenDrillAsync(StaffActor actor, DrillOpenInput input, CancellationToken ct = default) =>
        gw.CallAsync<(ActionResult Result, long? ExerciseId)>("ServiceOpsAdmin." + nameof(OpenDrillAsync), true, [input], ct);

    /// <summary>Record the restoration and (optionally) the data-loss evidence the drill proved.</summary>
    public Task<ActionResult> CompleteDrillAsync(
        StaffActor actor, long drillId, DateTime? restoredUtc, int? lostSeconds, string? notes, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("ServiceOpsAdmin." + nameof(CompleteDrillAsync), true, [drillId, restoredUtc, lostSeconds, notes], ct);

    /// <summary>Check one of the drill's assertions off (true), records it as failed (false), or takes a mark away (null).</summary>
    public Task<ActionResult> AnswerAssertionAsync(
        StaffActor actor, long assertionId, string? actual, bool? passed, string? why, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("ServiceOpsAdmin." + nameof(AnswerAssertionAsync), false, [assertionId, actual, passed, why], ct);

    /// <summary>Write down something extra the drill needs to check, after it has begun.</summary>
    public Task<ActionResult> AddAssertionAsync(
        StaffActor actor, long drillId, string name, string expected, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("ServiceOpsAdmin." + nameof(AddAssertionAsync), true, [drillId, name, expected], ct);

    /// <summary>Export the anchors.</summary>
    public Task<ActionResult> ExportAnchorsAsync(StaffActor actor, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("ServiceOpsAdmin." + nameof(ExportAnchorsAsync), true, [], ct);

    /// <summary>Stop remembering a product job.</summary>
    public Task<ActionResult> ForgetProductJobAsync(StaffActor actor, short productId, string jobName, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("ServiceOpsAdmin." + nameof(ForgetProductJobAsync), false, [productId, jobName], ct);

    /// <summary>Save a backup schedule (id absent = new).</summary>
    public Task<ActionResult> SaveBackupScheduleAsync(
        StaffActor actor, int? id, string kind, string target, int interval, int grace, bool active, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("ServiceOpsAdmin." + nameof(SaveBackupScheduleAsync), true, [id, kind, target, interval, grace, active], ct);

    /// <summary>Take an announcement off the public page, optionally archiving it.</summary>
    public Task<ActionResult> UnpublishAnnouncementAsync(StaffActor actor, int id, bool archive, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("ServiceOpsAdmin." + nameof(UnpublishAnnouncementAsync), true, [id, archive], ct);

    /// <summary>Publish an announcement.</summary>
    public Task<ActionResult> PublishAnnouncementAsync(StaffActor actor, int id, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("ServiceOpsAdmin." + nameof(PublishAnnouncementAsync), true, [id], ct);

    /// <summary>Verify the audit hash chain over a range.</summary>
    public Task<(ActionResult Result, long? BrokenAt)> VerifyRangeAsync(StaffActor actor, long fromId, long toId, CancellationToken ct = default) =>
        gw.CallAsync<(ActionResult Result, long? BrokenAt)>("ServiceOpsAdmin." + nameof(VerifyRangeAsync), true, [fromId, toId], ct);

    /// <summary>Record whether an incident counts against the SLA.</summary>
    public Task<ActionResult> SetAffectsSlaAsync(StaffActor actor, int incidentId, bool? affectsSla, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("ServiceOpsAdmin." + nameof(SetAffectsSlaAsync), true, [incidentId, affectsSla], ct);

    /// <summary>Set the per-tenant outcome (record count, notification note, notified flag) of an incident.</summary>
    public Task<ActionResult> SetAffectedAsync(
        StaffActor actor, int incidentId, string orgCode, int? recordCount, string? note, bool notified, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("ServiceOpsAdmin." + nameof(SetAffectedAsync), true, [incidentId, orgCode, recordCount, note, notified], ct);

    /// <summary>Recompute one month's uptime figure, month named.</summary>
    public Task<(ActionResult Result, SlaRunResult? Figures)> PreviewSlaAsync(
        StaffActor actor, string month, CancellationToken ct = default) =>
        gw.CallAsync<(ActionResult Result, SlaRunResult? Figures)>("ServiceOpsAdmin." + nameof(PreviewSlaAsync), false, [month], ct);
}
