/*
 * Lists mandate registrations by relaying the call through an ops gateway, which names the
 * operation as a string and passes its arguments as an ordered object array.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Alnotra.Ops.Contracts;

namespace Alnotra.Payments.Services;

public sealed class MandateSetupService
{
    private readonly IOpsGateway _gw;

    public MandateSetupService(IOpsGateway gw)
    {
        _gw = gw;
    }

    /// <summary>
    /// The array order tenantId, status, take must match the receiving operation's parameter order,
    /// and null filters go through as nulls.
    /// </summary>
    public Task<IReadOnlyList<MandateRegistrationView>> ListAsync(
        Guid? tenantId = null, string? status = null, int take = 200, CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyList<MandateRegistrationView>>(
            "MandateSetupService.ListAsync", false, new object?[] { tenantId, status, take }, ct);
}
