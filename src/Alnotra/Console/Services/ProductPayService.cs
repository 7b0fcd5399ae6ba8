using Alnotra.Ops.Contracts;

namespace Alnotra.Console.Services;

/// <summary>
/// The console's driver for the product purchase payment flow: it calls
/// <c>ProductPayService.StartAsync</c> / <c>ProductPayService.ViewAsync</c> on the gateway.
/// </summary>
public sealed class ProductPayService
{
    /// <summary>
    /// Both calls are keyed only by the token, with no console actor, unlike the member and
    /// workspace services.
    /// </summary>
    private readonly IOpsGateway _gw;
    public ProductPayService(IOpsGateway gw) => _gw = gw;

    /// <summary>Starts a payment and returns the <see cref="ProductPayAction"/> to follow.</summary>
    public Task<ProductPayAction> StartAsync(string token, string? returnUrl, CancellationToken ct) =>
        _gw.CallAsync<ProductPayAction>("ProductPayService.StartAsync", true,
            new object[] { token, returnUrl! }, ct);

    public Task<ProductPayView> ViewAsync(string token, bool countOpen, CancellationToken ct) =>
        _gw.CallAsync<ProductPayView>("ProductPayService.ViewAsync", false,
            new object[] { token, countOpen }, ct);
}
