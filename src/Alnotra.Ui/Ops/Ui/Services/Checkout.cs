using Microsoft.AspNetCore.Http;
using Microsoft.JSInterop;
using Microsoft.Extensions.Primitives;
using Alnotra.Ops.Client;
using Alnotra.Ops.Contracts;
using System.Text.Json;

namespace Alnotra.Ops.Ui.Services;

/// <summary>Recognising a checkout handoff.</summary>
public static class Checkout
{
    /// <summary>Domains that indicate Payment service.</summary>
    ///
    /// <remarks>Checkout pages open in the platform's browser, not inside the app.</remarks>
    private static readonly string[] GatewayHosts =
    [
        "razorpay.com", "rzp.io", "payu.in", "payumoney.com", "cashfree.com", "phonepe.com",
        "paytm.in", "paytm.com", "stripe.com", "ccavenue.com", "billdesk.com", "simulated.invalid",
    ];

    /// <summary>Whether navigating to <paramref name="uri"/> should give the page to the platform's
    /// browser instead of loading it in the app.</summary>
    ///
    /// <remarks>
    /// <para>Besides the known gateway hosts, a page under <c>/v1/payments/</c> on
    /// <paramref name="apiHost"/> counts as a payment page, when that host is given.</para>
    /// </remarks>
    public static bool IsPaymentPage(Uri uri, string? apiHost = null)
    {
        if (uri.Scheme != "http" && uri.Scheme != "https")
        {
            return false;
        }
        // The host is lower-cased once so the ordinal matches below ignore case. "pay.stripe.com"
        // matches "stripe.com" through the leading dot, while "notstripe.com" does not.
        var host = uri.Host.ToLowerInvariant();
        if (GatewayHosts.Any(g => host == g || host.EndsWith("." + g, StringComparison.Ordinal)))
        {
            return true;
        }
        // The API host must match exactly, ignoring case; its subdomains do not count. The
        // payments path must also follow it.
        return apiHost != null
            && string.Equals(host, apiHost, StringComparison.OrdinalIgnoreCase)
            && uri.AbsolutePath.StartsWith("/v1/payments/", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>The path and query of <paramref name="uri"/> when it is the app's own address
    /// coming back to the app, otherwise null.</summary>
    ///
    /// <remarks>
    /// <para>An http or https address counts as the app's own when its host is the virtual host
    /// "app" or one of <paramref name="siteHosts"/>.</para>
    /// </remarks>
    public static string? IsReturn(Uri uri, params string[] siteHosts)
    {
        if (uri.Scheme != "http" && uri.Scheme != "https")
        {
            return null;
        }
        // Hosts compare exactly, ignoring case, so a subdomain of a site host is not a return.
        if (!string.Equals(uri.Host, "app", StringComparison.OrdinalIgnoreCase)
            && !siteHosts.Any(h => !string.IsNullOrEmpty(h)
                && string.Equals(uri.Host, h, StringComparison.OrdinalIgnoreCase)))
        {
            return null;
        }
        return uri.PathAndQuery;
    }
}
