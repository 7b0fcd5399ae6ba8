using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Plans;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

// Add-ons and tenant settings, served by the Ops process and called over the
// internal gateway: the add-on catalogue, the add-on attach /
// raise with its quote, change requests, and the tenant OVERRIDES
// of the settings catalogue.
/// <summary>Admin add-ons and tenant-settings service, over the internal gateway.</summary>
public sealed class ServicesAdmin(IOpsGateway gw)
{
    /// <summary>Who may edit the catalogue (offer add-ons, set defaults).</summary>
    public static bool CanEditCatalogue(string? role) => PlansAdmin.CanEditCatalogue(role);

    /// <summary>Who may attach or detach a workspace's add-ons (the commercial override).</summary>
    public static bool CanManageTenantAddOns(string? role) => PlansAdmin.CanManageTenantPlan(role);

    /// <summary>Who may write a workspace's settings overrides.</summary>
    public static bool CanEditTenantSettings(string? role) =>
        role is "superadmin" or "support" or "sales";

    /// <summary>A product's add-ons and setting definitions, for the catalogue editors.</summary>
    public Task<ProductServices> ProductAsync(short productId, CancellationToken ct) =>
        gw.CallAsync<ProductServices>("ServicesAdmin." + nameof(ProductAsync), false, [productId], ct);

    /// <summary>Add or edit an add-on.</summary>
    public Task<(ActionResult Result, Dictionary<string, string>? FieldErrors)> SaveAddOnAsync(
        StaffActor actor, short productId, int? addOnId, AddOnForm form, CancellationToken ct = default) =>
        gw.CallAsync<(ActionResult Result, Dictionary<string, string>? FieldErrors)>(
            "ServicesAdmin." + nameof(SaveAddOnAsync), true, [productId, addOnId, form], ct);

    /// <summary>Attach an add-on to the workspace, or change its quantity.</summary>
    public Task<ActionResult> ChangeAddOnAsync(StaffActor actor, Guid tenantId, int addOnId, int quantity, bool immediate, string? note, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("ServicesAdmin." + nameof(ChangeAddOnAsync), true, [tenantId, addOnId, quantity, immediate, note], ct);

    /// <summary>The charge a service change is shown before it is confirmed.</summary>
    public Task<(AddOnQuote? Quote, string Error)> QuoteAsync(Guid tenantId, int addOnId, int quantity, bool immediate, CancellationToken ct) =>
        gw.CallAsync<(AddOnQuote? Quote, string Error)>("ServicesAdmin." + nameof(QuoteAsync), false, [tenantId, addOnId, quantity, immediate], ct);

    // ===== change requests =====

    /// <summary>Approve or decline a tenant's change request.</summary>
    public Task<ActionResult> DecideRequestAsync(StaffActor actor, Guid requestId, bool approve, string? note, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("ServicesAdmin." + nameof(DecideRequestAsync), true, [requestId, approve, note], ct);

    /// <summary>A workspace's setting overrides (the screen shows the definition under each).</summary>
    public Task<WorkspaceSettings> SettingsAsync(Guid tenantId, CancellationToken ct) =>
        gw.CallAsync<WorkspaceSettings>("ServicesAdmin." + nameof(SettingsAsync), true, [tenantId], ct);

    /// <summary>A workspace and its subscription, for the screen's header.</summary>
    public Task<TenantSubscriptionView> TenantAsync(Guid tenantId, CancellationToken ct) =>
        gw.CallAsync<TenantSubscriptionView>("ServicesAdmin." + nameof(TenantAsync), false, [tenantId], ct);

    /// <summary>Set or clear a setting override.</summary>
    public Task<ActionResult> SetSettingAsync(StaffActor actor, Guid tenantId, string code, string? value, bool clear, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("ServicesAdmin." + nameof(SetSettingAsync), true, [tenantId, code, value, clear], ct);

    /// <summary>Save a setting definition (it is what every override is judged against).</summary>
    public Task<(ActionResult Result, Dictionary<string, string>? FieldErrors)> SaveSettingAsync(
        StaffActor actor, short productId, int? settingId, SettingForm form, CancellationToken ct = default) =>
        gw.CallAsync<(ActionResult Result, Dictionary<string, string>? FieldErrors)>(
            "ServicesAdmin." + nameof(SaveSettingAsync), true, [productId, settingId, form], ct);
}
