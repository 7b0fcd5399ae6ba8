/*
 * Exposes coupon operations by forwarding each call to an ops gateway: applying a code to a tenant
 * or removing it, creating a code, listing codes with their cost so far, and switching a code on
 * or off. Each method sends the operation name "CouponService." plus its own method name, packs
 * its arguments into an object array in parameter order, and returns the gateway's typed task
 * unchanged. The gateway injected at construction is the only state.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

public sealed class CouponService
{
	private readonly Alnotra.Ops.Contracts.IOpsGateway _gw;
	public CouponService(Alnotra.Ops.Contracts.IOpsGateway gw) { _gw = gw; }

	/// <summary>
	/// Sends true as the second argument, as every method here does except ListAsync.
	/// </summary>
	public System.Threading.Tasks.Task<Alnotra.Core.Common.Results.Result<Alnotra.Core.Data.Entities.Coupon>> ApplyAsync(System.Guid tenantId, string code, System.Guid? by, System.Threading.CancellationToken ct = default) => _gw.CallAsync<Alnotra.Core.Common.Results.Result<Alnotra.Core.Data.Entities.Coupon>>("CouponService.ApplyAsync", true, new object[]{tenantId, code}, ct);
	public System.Threading.Tasks.Task<Alnotra.Core.Common.Results.Result<Alnotra.Core.Data.Entities.Coupon>> CreateAsync(CouponInput i, System.Guid? by, System.Threading.CancellationToken ct = default) => _gw.CallAsync<Alnotra.Core.Common.Results.Result<Alnotra.Core.Data.Entities.Coupon>>("CouponService.CreateAsync", true, new object[]{i}, ct);
	/// <summary>
	/// Sends an empty argument array, and is the only call that passes false as the second
	/// argument.
	/// </summary>
	public System.Threading.Tasks.Task<System.Collections.Generic.IReadOnlyList<CouponRow>> ListAsync(System.Threading.CancellationToken ct = default) => _gw.CallAsync<System.Collections.Generic.IReadOnlyList<CouponRow>>("CouponService.ListAsync", false, new object[]{}, ct);
	public System.Threading.Tasks.Task<Alnotra.Core.Common.Results.Result> RemoveAsync(System.Guid tenantId, System.Guid? by, System.Threading.CancellationToken ct = default) => _gw.CallAsync<Alnotra.Core.Common.Results.Result>("CouponService.RemoveAsync", true, new object[]{tenantId}, ct);
	/// <summary>
	/// For example, SetActiveAsync(7, false) sends the arguments {7, false} under the name
	/// "CouponService.SetActiveAsync".
	/// </summary>
	public System.Threading.Tasks.Task<Alnotra.Core.Common.Results.Result> SetActiveAsync(int id, bool active, System.Threading.CancellationToken ct = default) => _gw.CallAsync<Alnotra.Core.Common.Results.Result>("CouponService.SetActiveAsync", true, new object[]{id, active}, ct);
}
