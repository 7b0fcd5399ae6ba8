/*
 * Gives staff the product catalogue, feature flags and per-tenant plan operations by forwarding
 * each call, named "PlansAdmin.<method>", with its arguments to the injected IOpsGateway. Every
 * read passes false as the gateway flag and every change passes true. The Save methods return a
 * field-keyed error map alongside the ActionResult, and SaveFlagAsync and SavePlanAsync also
 * return a nullable id. The three static role checks run locally and decide which controls a
 * caller should see.
 */
using System.Security.Claims;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Lifecycle;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>
/// Staff view and mutation over the product catalogue and feature flags.
/// Authorisation is role-based.
/// </summary>
public sealed class PlansAdmin(IOpsGateway gw)
{
    public Task<ActionResult> AddFlagTenantAsync(StaffActor actor, int flagId, string tenant, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlansAdmin.AddFlagTenantAsync", true, [flagId, tenant],ct);

    public Task<ActionResult> AddOverrideAsync(StaffActor actor, Guid tenantId, OverrideForm form, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlansAdmin.AddOverrideAsync", true, [tenantId, form],ct);

    /// <summary>
    /// The gateway is asked for an unnamed tuple. In C#, tuple element names exist only at compile
    /// time, so the value comes back as (Result, Errors) with no conversion; the same holds for the
    /// other tuple-returning methods.
    /// </summary>
    public Task<(ActionResult Result, Dictionary<string, string> Errors)> AddPriceAsync(StaffActor actor, int planId, PriceForm form, CancellationToken ct = default) =>
        gw.CallAsync<(ActionResult, Dictionary<string, string>)>("PlansAdmin.AddPriceAsync", true, [planId, form],ct);

    /// <summary>
    /// reasonCode is an optional parameter placed after the token, but it travels last in the
    /// argument array and is sent as null when omitted.
    /// </summary>
    public Task<ActionResult> CancelSubscriptionAsync(StaffActor actor, Guid tenantId, string reason, bool immediately, CancellationToken ct = default, string? reasonCode = null) =>
        gw.CallAsync<ActionResult>("PlansAdmin.CancelSubscriptionAsync", true, [tenantId, reason, immediately, reasonCode],ct);

    public Task<PlanCatalogue> CatalogueAsync(short productId, CancellationToken ct) =>
        gw.CallAsync<PlanCatalogue>("PlansAdmin.CatalogueAsync", false, [productId],ct);

    /// <summary>A tenant's product's managed churn taxonomy, for the cancel UI.</summary>
    public Task<IReadOnlyList<ChurnReasonOption>> ChurnReasonsAsync(Guid tenantId, CancellationToken ct = default) =>
        gw.CallAsync<IReadOnlyList<ChurnReasonOption>>("PlansAdmin.ChurnReasonsAsync", false, [tenantId],ct);

    /// <summary>
    /// Because the tuple is nullable, callers must handle the case where no flag and tenant list
    /// come back.
    /// </summary>
    public Task<(FlagRow Flag, IReadOnlyList<FlagTenantRow> Tenants)?> FlagAsync(int id, CancellationToken ct) =>
        gw.CallAsync<(FlagRow Flag, IReadOnlyList<FlagTenantRow> Tenants)?>("PlansAdmin.FlagAsync", false, [id],ct);

    public Task<IReadOnlyList<FlagRow>> FlagsAsync(CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<FlagRow>>("PlansAdmin.FlagsAsync", false, [],ct);

    public Task<PlanDetail?> PlanAsync(int planId, CancellationToken ct) =>
        gw.CallAsync<PlanDetail?>("PlansAdmin.PlanAsync", false, [planId],ct);

    /// <summary>
    /// The elements come in Id, Name, Code order, and the gateway call's unnamed tuple maps onto
    /// them by position.
    /// </summary>
    public Task<IReadOnlyList<(short Id, string Name, string Code)>> ProductsAsync(CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<(short,string,string)>>("PlansAdmin.ProductsAsync", false, [],ct);

    public Task<ActionResult> RemoveFlagTenantAsync(StaffActor actor, int flagId, Guid tenantId, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlansAdmin.RemoveFlagTenantAsync", true, [flagId, tenantId],ct);

    public Task<ActionResult> RemoveOverrideAsync(StaffActor actor, Guid tenantId, Guid overrideId, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlansAdmin.RemoveOverrideAsync", true, [tenantId, overrideId],ct);

    public Task<ActionResult> ResumeSubscriptionAsync(StaffActor actor, Guid tenantId, CancellationToken ct = default) =>
        gw.CallAsync<ActionResult>("PlansAdmin.ResumeSubscriptionAsync", true, [tenantId],ct);

    public Task<(ActionResult Result, Dictionary<string, string> Errors)> SaveFeatureAsync(StaffActor actor, short productId, int? featureId, FeatureForm form, CancellationToken ct = default) =>
        gw.CallAsync<(ActionResult, Dictionary<string, string>)>("PlansAdmin.SaveFeatureAsync", true, [productId, featureId, form],ct);

    public Task<(ActionResult Result, Dictionary<string, string> Errors, int? FlagId)> SaveFlagAsync(StaffActor actor, int? flagId, FlagForm form, CancellationToken ct = default) =>
        gw.CallAsync<(ActionResult, Dictionary<string, string>, int?)>("PlansAdmin.SaveFlagAsync", true, [flagId, form],ct);

    /// <summary>
    /// renewOnLatest defaults to true. Like reasonCode above, it follows the token in the parameter
    /// list yet is sent as the last array element.
    /// </summary>
    public Task<(ActionResult Result, Dictionary<string, string> Errors)> SaveMatrixAsync(StaffActor actor, int planId, IReadOnlyList<MatrixCell> cells, CancellationToken ct = default, bool renewOnLatest = true) =>
        gw.CallAsync<(ActionResult, Dictionary<string, string>)>("PlansAdmin.SaveMatrixAsync", true, [planId, cells, renewOnLatest],ct);

    public Task<(ActionResult Result, Dictionary<string, string> Errors, int? PlanId)> SavePlanAsync(StaffActor actor, short productId, int? planId, PlanForm form, CancellationToken ct = default) =>
        gw.CallAsync<(ActionResult, Dictionary<string, string>, int?)>("PlansAdmin.SavePlanAsync", true, [productId, planId, form],ct);

    public Task<TenantPlanView> TenantAsync(Guid tenantId, CancellationToken ct) =>
        gw.CallAsync<TenantPlanView>("PlansAdmin.TenantAsync", false, [tenantId],ct);

    /// <summary>
    /// Role strings are matched exactly and case-sensitively, so null, "Finance" or " finance" all
    /// give false.
    /// </summary>
    public static bool CanEditCatalogue(string? role) =>
        role is "superadmin" or "finance";

    /// <summary>
    /// This check is narrower than CanEditCatalogue: finance may edit the catalogue but not the
    /// flags.
    /// </summary>
    public static bool CanEditFlags(string? role) =>
        role is "superadmin";

    /// <summary>
    /// This is the widest of the three checks: it adds sales to the catalogue roles.
    /// </summary>
    public static bool CanManageTenantPlan(string? role) =>
        role is "superadmin" or "finance" or "sales";
}
