/*
 * Lists one tenant's stored payment methods by relaying the call through an ops gateway. The call
 * names the operation as a string and passes the tenant id as its only argument.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Alnotra.Ops.Contracts;
using Alnotra.Payments.Contracts;

namespace Alnotra.Payments.Services;

public sealed class PaymentMethodVaultService
{
    private readonly IOpsGateway _gw;

    public PaymentMethodVaultService(IOpsGateway gw)
    {
        _gw = gw;
    }

    public Task<IReadOnlyList<PaymentMethodView>> ListAsync(Guid tenantId, CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyList<PaymentMethodView>>(
            "PaymentMethodVaultService.ListAsync", false, new object[] { tenantId }, ct);
}
