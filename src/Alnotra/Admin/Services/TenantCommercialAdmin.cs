/*
 * Exposes the tenant commercial area's writes as methods that forward to the injected IOpsGateway
 * under a "TenantCommercialAdmin.<method>" key. Each call also passes a boolean flag, a positional
 * object array and the cancellation token. Every method takes a StaffActor but leaves it out of
 * the array. BaselinesFromUsageAsync and BaselinesForProductAsync pass false as the flag, and all
 * the others pass true. EditIdentityAsync asks the gateway for a tuple, so the outcome and a map
 * of field names to error messages arrive together.
 */
using Alnotra.Core.Data;
using Alnotra.Core.Data.Lifecycle;
using Alnotra.Core.Data.Plans;
using Alnotra.Core.Data.Tenancy;
using Alnotra.Core.Common.Enums;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>Every mutation the tenant commercial area makes, as plain method calls.</summary>
public sealed class TenantCommercialAdmin(IOpsGateway gw)
{
    /// <summary>
    /// The optional unitFeatureCode is sent last, after the policy input.
    /// </summary>
    public Task<ActionResult> SaveCommercialPolicyAsync(StaffActor actor, short? productId, CommercialPolicyInput input,
        string? unitFeatureCode,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("TenantCommercialAdmin.SaveCommercialPolicyAsync", true, [productId, input, unitFeatureCode], ct);

    /// <summary>
    /// prorate is declared after ct, so callers must name it or give every earlier argument, yet it
    /// sits last in the array after note. A call that omits it sends true in the seventh slot.
    /// </summary>
    public Task<ActionResult> ChangePlanAsync(StaffActor actor, Guid tenantId, int planId, BillingCycle cycle,
        DateOnly? effectiveOn, int? trialDays, string? note, CancellationToken ct = default, bool prorate = true)
        => gw.CallAsync<ActionResult>("TenantCommercialAdmin.ChangePlanAsync", true, [tenantId, planId, cycle, effectiveOn, trialDays, note, prorate], ct);

    /// <summary>
    /// Decides by the signup id, and approve and note are forwarded without checks.
    /// </summary>
    public Task<ActionResult> DecideSignupAsync(StaffActor actor, Guid id, bool approve, string? note,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("TenantCommercialAdmin.DecideSignupAsync", true, [id, approve, note], ct);

    /// <summary>
    /// applyNow defaults to false and prorate to true. Both follow ct in the signature but follow
    /// note in the array, which gives five slots.
    /// </summary>
    public Task<ActionResult> DecidePlanChangeAsync(StaffActor actor, Guid id, bool approve, string? note,
        CancellationToken ct = default, bool applyNow = false, bool prorate = true)
        => gw.CallAsync<ActionResult>("TenantCommercialAdmin.DecidePlanChangeAsync", true, [id, approve, note, applyNow, prorate], ct);

    /// <summary>
    /// Only the dryRun flag is sent.
    /// </summary>
    public Task<ActionResult> QueueRetentionRunAsync(StaffActor actor, bool dryRun, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("TenantCommercialAdmin.QueueRetentionRunAsync", true, [dryRun], ct);

    /// <summary>
    /// A null days value is forwarded as null in the third slot.
    /// </summary>
    public Task<ActionResult> SetTenantRetentionAsync(StaffActor actor, Guid tenantId, string category, int? days,
        string? reason, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("TenantCommercialAdmin.SetTenantRetentionAsync", true, [tenantId, category, days, reason], ct);

    /// <summary>
    /// The nullable value takes the third slot ahead of the required reason.
    /// </summary>
    public Task<ActionResult> SetBaselineAsync(StaffActor actor, Guid tenantId, int featureId, int? value, string reason,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("TenantCommercialAdmin.SetBaselineAsync", true, [tenantId, featureId, value, reason], ct);

    /// <summary>
    /// The time zone and locale strings are forwarded without checking.
    /// </summary>
    public Task<ActionResult> SetRegionalAsync(StaffActor actor, Guid tenantId, string timeZone, string locale,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("TenantCommercialAdmin.SetRegionalAsync", true, [tenantId, timeZone, locale], ct);

    /// <summary>
    /// Sends the tenant id and the dryRun flag.
    /// </summary>
    public Task<ActionResult> RequestProductSweepAsync(StaffActor actor, Guid tenantId, bool dryRun,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("TenantCommercialAdmin.RequestProductSweepAsync", true, [tenantId, dryRun], ct);

    /// <summary>
    /// Passes false as the flag, as BaselinesForProductAsync does.
    /// </summary>
    public Task<ActionResult> BaselinesFromUsageAsync(StaffActor actor, Guid tenantId, string reason,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("TenantCommercialAdmin.BaselinesFromUsageAsync", false, [tenantId, reason], ct);

    /// <summary>
    /// This is keyed by a short product id instead of a tenant.
    /// </summary>
    public Task<ActionResult> BaselinesForProductAsync(StaffActor actor, short productId, string reason,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("TenantCommercialAdmin.BaselinesForProductAsync", false, [productId, reason], ct);

    /// <summary>
    /// The handover input object is the second element, after the tenant id.
    /// </summary>
    public Task<ActionResult> AddOnboardingHandoverAsync(StaffActor actor, Guid tenantId,
        OnboardingHandoverInput input, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("TenantCommercialAdmin.AddOnboardingHandoverAsync", true, [tenantId, input], ct);

    /// <summary>Apply a tenant identity correction. Returns field errors.</summary>
    public Task<(ActionResult Outcome, IReadOnlyDictionary<string, string[]> Errors)> EditIdentityAsync(
        StaffActor actor, Guid organisationId, OrganisationIdentityInput input, string reason,
        CancellationToken ct = default)
        => gw.CallAsync<(ActionResult, IReadOnlyDictionary<string, string[]>)>(
            "TenantCommercialAdmin.EditIdentityAsync", true, [organisationId, input, reason], ct);
}
