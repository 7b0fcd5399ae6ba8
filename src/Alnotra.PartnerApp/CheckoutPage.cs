using Alnotra.Ops.Ui.Services;

namespace Alnotra.PartnerApp;

/// <summary>
/// The in-app checkout: a payment page in a web view of its own, shown modally over the app and
/// closed when the gateway sends the payer back to one of the app's own addresses.
/// </summary>
public sealed class CheckoutPage : ContentPage
{
    private readonly string[] _siteHosts;
    private bool _closing;

    /// <param name="url">The payment page's address, or null when <paramref name="postHtml"/> is given.</param>
    /// <param name="postHtml">A page of its own that posts itself to the gateway.</param>
    /// <param name="siteHosts">The app's own hosts; reaching one of them ends the checkout.</param>
    public CheckoutPage(string? url, string? postHtml, string[] siteHosts)
    {
        _siteHosts = siteHosts;
        Title = "Payment";

        var web = new WebView
        {
            Source = url != null
                ? new UrlWebViewSource { Url = url }
                : new HtmlWebViewSource { Html = postHtml ?? "" },
        };
        web.Navigating += OnNavigating;

        // Leaving without paying: the page closes and the app is where the payer left it.
        var close = new Button { Text = "Close", HorizontalOptions = LayoutOptions.End, Margin = new Thickness(8) };
        close.Clicked += async (_, _) => await CloseAsync();

        var grid = new Grid { RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star) } };
        grid.Add(close, 0, 0);
        grid.Add(web, 0, 1);
        Content = grid;
    }

    /// <summary>A navigation back to the app's own address is the gateway's return: it is not
    /// loaded here, and the checkout closes.</summary>
    private async void OnNavigating(object? sender, WebNavigatingEventArgs e)
    {
        if (!Uri.TryCreate(e.Url, UriKind.Absolute, out var uri) || Checkout.IsReturn(uri, _siteHosts) is null) return;
        e.Cancel = true;
        await CloseAsync();
    }

    /// <summary>Closes once, however many returns or presses arrive.</summary>
    private async Task CloseAsync()
    {
        if (_closing) return;
        _closing = true;
        await Navigation.PopModalAsync();
    }
}
