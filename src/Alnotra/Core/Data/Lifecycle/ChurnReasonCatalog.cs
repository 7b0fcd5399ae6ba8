/*
 * Fetches churn reason options for an optional product id through the static current gateway
 * instance rather than an injected one.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Alnotra.Core.Data.Lifecycle;

public sealed class ChurnReasonCatalog
{
    /// <summary>
    /// A null product id is sent to the gateway unchanged.
    /// </summary>
    public static Task<IReadOnlyList<ChurnReasonOption>> OptionsAsync(
        object db,
        short? productId, System.Threading.CancellationToken ct = default) =>
        Alnotra.Ops.Contracts.OpsGateway.Current.CallAsync<IReadOnlyList<ChurnReasonOption>>(
            "ChurnReasonCatalog.OptionsAsync", false, new object[] { productId }, ct);
}
