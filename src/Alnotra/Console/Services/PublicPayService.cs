using Alnotra.Ops.Contracts;

namespace Alnotra.Console.Services;

/// <summary>
/// The console's driver for the public invoice payment flow: it calls
/// <c>PublicPayService.StartAsync</c> / <c>PublicPayService.ViewAsync</c> on the gateway.
/// </summary>
public sealed class PublicPayService
{
    private readonly IOpsGateway _gw;
    public PublicPayService(IOpsGateway gw) => _gw = gw;

    /// <summary>Returns <c>(CheckoutUrl, Provider)</c>.</summary>
    public Task<(string CheckoutUrl, string Provider)> StartAsync(string token,
        string? returnUrl, CancellationToken ct) =>
        _gw.CallAsync<(string, string)>("PublicPayService.StartAsync", true,
            new object[] { token, returnUrl! }, ct);

    /// <summary>
    /// Same shape as ProductPayService.ViewAsync. The token and countOpen are forwarded unchanged,
    /// and the call never mutates.
    /// </summary>
    public Task<PublicInvoiceView> ViewAsync(string token, bool countOpen, CancellationToken ct) =>
        _gw.CallAsync<PublicInvoiceView>("PublicPayService.ViewAsync", false,
            new object[] { token, countOpen }, ct);
}
