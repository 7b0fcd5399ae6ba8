/*
 * Declares the core API calls that read a tenant's wallet and recharge it, plus a payment return
 * state enum.
 */
namespace Alnotra.Console.Services;

public interface ICoreApi
{
    Task<ApiResult<WalletWire>> WalletAsync(Guid tenantId, CancellationToken ct);

    Task<ApiResult<RechargeWire>> RechargeAsync(Guid actingUserId, Guid tenantId, decimal amount, string idempotencyKey, CancellationToken ct);
}

public enum PayReturnState
{
    /// <summary>
    /// None is 0, so an unset PayReturnState is None.
    /// </summary>
    None = 0,
    Waiting = 1,
    Recorded = 2,
    Failed = 3,
}
