/*
 * Answers the console's wallet questions by forwarding each one to the ops gateway under an
 * operation name, with its arguments in order, and returning the gateway's typed reply unchanged.
 */
using Alnotra.Ops.Contracts;

namespace Alnotra.Console.Services;

/// <summary>The console's <c>ICoreApi</c>: wallet questions carried over the
/// ops gateway.</summary>
public sealed class AppCoreApi(IOpsGateway gw) : ICoreApi
{
    public Task<ApiResult<WalletWire>> WalletAsync(Guid tenantId, CancellationToken ct) => gw.CallAsync<ApiResult<WalletWire>>("wallet.get", false, [tenantId], ct);
    public Task<ApiResult<RechargeWire>> RechargeAsync(Guid actingUserId, Guid tenantId, decimal amount, string idempotencyKey, CancellationToken ct) => gw.CallAsync<ApiResult<RechargeWire>>("wallet.recharge", true, [tenantId, amount, idempotencyKey], ct);
}
