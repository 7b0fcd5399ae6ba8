/*
 * Forwards staff actions on site content, uptime probes, maintenance, retention and settings to
 * the injected IOpsGateway. Each call is named "PlatformOpsAdmin.<method>" and passes its
 * arguments by position, in parameter order, leaving out the actor and the token. CanPublishAsync,
 * CheckNowAsync, LayoutAsync, NewPreviewLinkAsync and RerunPurgeStoresAsync pass false as the
 * gateway flag, and every other call passes true. SaveBlockAsync and SavePageAsync also return a
 * nullable id.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Results;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>
/// Platform operations depth: the marketing site's pages, blocks, menus and
/// testimonials, the uptime probes, the maintenance window flow, the
/// retention rules, and the settings.
/// </summary>
public sealed class PlatformOpsAdmin(IOpsGateway gw)
{
    public Task<ActionResult> ArchiveBlockAsync(StaffActor actor, int id, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformOpsAdmin.ArchiveBlockAsync", true, [id],ct);

    /// <summary>Whether the actor may publish — the UI's publish-control gate.</summary>
    public Task<bool> CanPublishAsync(StaffActor actor, CancellationToken ct = default) =>
        gw.CallAsync<bool>("PlatformOpsAdmin.CanPublishAsync", false, [],ct);

    /// <summary>
    /// endsAtUtc is forwarded as given, with its DateTimeKind unchanged, together with the text.
    /// </summary>
    public Task<ActionResult> ChangeMaintenanceEndAsync(StaffActor actor, int id, DateTime endsAtUtc, string text, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformOpsAdmin.ChangeMaintenanceEndAsync", true, [id, endsAtUtc, text],ct);

    public Task<ActionResult> CheckNowAsync(StaffActor actor, int id, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformOpsAdmin.CheckNowAsync", false, [id],ct);

    public Task<ActionResult> DeleteMenuItemAsync(StaffActor actor, int id, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformOpsAdmin.DeleteMenuItemAsync", true, [id],ct);

    public Task<ActionResult> DeletePageAsync(StaffActor actor, int id, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformOpsAdmin.DeletePageAsync", true, [id],ct);

    public Task<ActionResult> DeleteProbeAsync(StaffActor actor, int id, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformOpsAdmin.DeleteProbeAsync", true, [id],ct);

    public Task<ActionResult> DeleteTestimonialAsync(StaffActor actor, int id, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformOpsAdmin.DeleteTestimonialAsync", true, [id],ct);

    /// <summary>
    /// action is a free-form string passed through as the second argument, so this wrapper puts no
    /// limit on its values.
    /// </summary>
    public Task<ActionResult> LayoutAsync(StaffActor actor, int pageId, string action, int blockId, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformOpsAdmin.LayoutAsync", false, [pageId, action, blockId],ct);

    public Task<ActionResult> NewPreviewLinkAsync(StaffActor actor, int id, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformOpsAdmin.NewPreviewLinkAsync", false, [id],ct);

    public Task<ActionResult> PublishBlockAsync(StaffActor actor, int id, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformOpsAdmin.PublishBlockAsync", true, [id],ct);

    public Task<ActionResult> PublishPageAsync(StaffActor actor, int id, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformOpsAdmin.PublishPageAsync", true, [id],ct);

    /// <summary>
    /// This call is keyed by an offboarding id rather than a tenant id, and it passes false as the
    /// gateway flag.
    /// </summary>
    public Task<ActionResult> RerunPurgeStoresAsync(StaffActor actor, Guid offboardingId, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformOpsAdmin.RerunPurgeStoresAsync", false, [offboardingId],ct);

    /// <summary>
    /// kind, productId and content use fully qualified types from the core data namespaces. A null
    /// id goes into the array as null, and the BlockId in the result is nullable.
    /// </summary>
    public Task<(ActionResult Result, int? BlockId)> SaveBlockAsync(StaffActor actor, int? id, string name, Alnotra.Core.Data.Entities.SiteBlockKind kind, short? productId, Alnotra.Core.Data.Content.SiteBlockContent content, CancellationToken ct = default) =>
        gw.CallAsync<(ActionResult, int?)>("PlatformOpsAdmin.SaveBlockAsync", true, [id, name, kind, productId, content],ct);

    /// <summary>
    /// siteId is optional and placed after the token, yet it travels last in the array, after
    /// newTab, and is sent as null when omitted.
    /// </summary>
    public Task<ActionResult> SaveMenuItemAsync(StaffActor actor, int? id, string menu, string group, string label, string url, short sort, bool active, bool newTab, CancellationToken ct = default, int? siteId = null) =>
        gw.CallAsync<ActionResult>("PlatformOpsAdmin.SaveMenuItemAsync", true, [id, menu, group, label, url, sort, active, newTab, siteId],ct);

    public Task<(ActionResult Result, int? PageId)> SavePageAsync(StaffActor actor, Alnotra.Core.Data.Content.SitePageInput input, CancellationToken ct = default) =>
        gw.CallAsync<(ActionResult, int?)>("PlatformOpsAdmin.SavePageAsync", true, [input],ct);

    public Task<ActionResult> SaveProbeAsync(StaffActor actor, Alnotra.Core.Data.Ops.UptimeProbeInput input, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformOpsAdmin.SaveProbeAsync", true, [input],ct);

    /// <summary>
    /// Because the argument array is object-typed, the compiler will not catch a reordered argument
    /// here or in the other long calls, such as SaveTestimonialAsync with its eleven values.
    /// </summary>
    public Task<ActionResult> SaveRetentionAsync(StaffActor actor, int? id, string category, int days, RetentionAction action, string basis, bool active, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformOpsAdmin.SaveRetentionAsync", true, [id, category, days, action, basis, active],ct);

    /// <summary>
    /// Sends the whole key-value map as one argument; this method does not check its keys.
    /// </summary>
    public Task<ActionResult> SaveSettingsAsync(StaffActor actor, IReadOnlyDictionary<string, string> values, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformOpsAdmin.SaveSettingsAsync", true, [values],ct);

    /// <summary>
    /// Sends eleven values in parameter order. role, business, city and rating may be null and are
    /// then sent as null, while consent is a required string.
    /// </summary>
    public Task<ActionResult> SaveTestimonialAsync(StaffActor actor, int? id, short? productId, string quote,
        string person, string? role, string? business, string? city, byte? rating, string consent,
        bool publish, short sort, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformOpsAdmin.SaveTestimonialAsync", true, [id, productId, quote, person, role, business, city, rating, consent, publish, sort],ct);

    public Task<ActionResult> ScheduleMaintenanceAsync(StaffActor actor, Alnotra.Core.Data.Ops.MaintenanceInput input, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformOpsAdmin.ScheduleMaintenanceAsync", true, [input],ct);

    /// <summary>
    /// Takes no arguments beyond the actor and the token, so the array is empty; the same holds for
    /// VerifyIncrementalAsync.
    /// </summary>
    public Task<ActionResult> SealGenesisAsync(StaffActor actor, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformOpsAdmin.SealGenesisAsync", true, [],ct);

    public Task<ActionResult> UnpublishPageAsync(StaffActor actor, int id, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformOpsAdmin.UnpublishPageAsync", true, [id],ct);

    public Task<ActionResult> VerifyIncrementalAsync(StaffActor actor, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlatformOpsAdmin.VerifyIncrementalAsync", true, [],ct);
}
