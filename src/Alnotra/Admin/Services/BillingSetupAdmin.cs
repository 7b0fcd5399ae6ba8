/*
 * Fronts billing setup for the admin console: currencies, tax regimes, per-plan billing and
 * charges, prices per currency, and product-level non-payment policy. Each method forwards its
 * arguments as an object array to the ops gateway under "BillingSetupAdmin." plus its own name and
 * returns the typed result unchanged. The Save, Set, Remove and MakeDefault methods return an
 * ActionResult, and the caller decides what to do with it.
 */
using Alnotra.Core.Data.Billing;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>
///     Billing setup: currencies, charges and tax regimes.
/// </summary>
public sealed class BillingSetupAdmin(IOpsGateway gw)
{
    /// <summary>
    ///     Every currency the platform can bill in.
    /// </summary>
    public Task<IReadOnlyList<CurrencyRow>> CurrenciesAsync(CancellationToken ct)
        => gw.CallAsync<IReadOnlyList<CurrencyRow>>(nameof(BillingSetupAdmin)+"."+nameof(CurrenciesAsync), false, [], ct);
    /// <summary>
    /// Only the regime id is sent, and the gateway's ActionResult is returned as is.
    /// </summary>
    public Task<ActionResult> MakeDefaultRegimeAsync(StaffActor actor,int id,CancellationToken ct)=>gw.CallAsync<ActionResult>(nameof(BillingSetupAdmin)+"."+nameof(MakeDefaultRegimeAsync),false,[id],ct);
    /// <summary>
    /// planId here is the same key that SavePlanBillingAsync, SaveChargeAsync and RemoveChargeAsync
    /// take.
    /// </summary>
    public Task<PlanBillingView> PlanAsync(int planId, CancellationToken ct)=>gw.CallAsync<PlanBillingView>(nameof(BillingSetupAdmin)+"."+nameof(PlanAsync),false,[planId],ct);
    public Task<CurrencyPosture> PostureAsync(CancellationToken ct)=>gw.CallAsync<CurrencyPosture>(nameof(BillingSetupAdmin)+"."+nameof(PostureAsync),true,[],ct);
    public Task<IReadOnlyList<TaxRegimeRow>> RegimesAsync(CancellationToken ct)=>gw.CallAsync<IReadOnlyList<TaxRegimeRow>>(nameof(BillingSetupAdmin)+"."+nameof(RegimesAsync),false,[],ct);
    /// <summary>
    /// A charge is addressed by both its plan id and its own id, sent in that order.
    /// </summary>
    public Task<ActionResult> RemoveChargeAsync(StaffActor actor,int planId,int chargeId,CancellationToken ct)=>gw.CallAsync<ActionResult>(nameof(BillingSetupAdmin)+"."+nameof(RemoveChargeAsync),true,[planId,chargeId],ct);
    /// <summary>
    /// A null chargeId is sent as is alongside the plan id and form, the same nullable-id shape
    /// that SaveRegimeAsync uses for regimes.
    /// </summary>
    public Task<ActionResult> SaveChargeAsync(StaffActor actor,int planId,int? chargeId,PlanChargeForm f,CancellationToken ct)=>gw.CallAsync<ActionResult>(nameof(BillingSetupAdmin)+"."+nameof(SaveChargeAsync),true,[planId,chargeId,f],ct);
    public Task<ActionResult> SaveCurrencyAsync(StaffActor actor,CurrencyForm f,CancellationToken ct)=>gw.CallAsync<ActionResult>(nameof(BillingSetupAdmin)+"."+nameof(SaveCurrencyAsync),true,[f],ct);
    public Task<ActionResult> SavePlanBillingAsync(StaffActor actor,int planId,PlanBillingForm f,CancellationToken ct)=>gw.CallAsync<ActionResult>(nameof(BillingSetupAdmin)+"."+nameof(SavePlanBillingAsync),true,[planId,f],ct);
    /// <summary>
    /// A null productId and a null maxSelfServeUnits are both passed through unchanged, with mode
    /// as the NonPaymentMode value.
    /// </summary>
    public Task<ActionResult> SavePolicyBillingAsync(StaffActor actor,short? productId,int? maxSelfServeUnits,Alnotra.Core.Data.Entities.NonPaymentMode mode,CancellationToken ct)=>gw.CallAsync<ActionResult>(nameof(BillingSetupAdmin)+"."+nameof(SavePolicyBillingAsync),true,[productId,maxSelfServeUnits,mode],ct);
    public Task<ActionResult> SaveRegimeAsync(StaffActor actor,int? id,TaxRegimeForm f,CancellationToken ct)=>gw.CallAsync<ActionResult>(nameof(BillingSetupAdmin)+"."+nameof(SaveRegimeAsync),true,[id,f],ct);
    /// <summary>
    /// Sets one charge's amount in one currency given by its code; the code string and decimal
    /// amount go to the gateway as given.
    /// </summary>
    public Task<ActionResult> SetChargePriceAsync(StaffActor actor,int chargeId,string currency,decimal amount,CancellationToken ct)=>gw.CallAsync<ActionResult>(nameof(BillingSetupAdmin)+"."+nameof(SetChargePriceAsync),true,[chargeId,currency,amount],ct);
    /// <summary>
    /// Besides the code and target state, a reason string is sent, which SetRegimeActiveAsync for
    /// regimes does not take.
    /// </summary>
    public Task<ActionResult> SetCurrencyActiveAsync(StaffActor actor,string code,bool active,string reason,CancellationToken ct)=>gw.CallAsync<ActionResult>(nameof(BillingSetupAdmin)+"."+nameof(SetCurrencyActiveAsync),true,[code,active,reason],ct);
    public Task<ActionResult> SetRegimeActiveAsync(StaffActor actor,int id,bool active,CancellationToken ct)=>gw.CallAsync<ActionResult>(nameof(BillingSetupAdmin)+"."+nameof(SetRegimeActiveAsync),true,[id,active],ct);

    /// <summary>Whether a role may change a currency, a tax regime or a price — the same rule as every other catalogue write.</summary>
    public static bool CanEdit(string role) => PlansAdmin.CanEditCatalogue(role);
}
