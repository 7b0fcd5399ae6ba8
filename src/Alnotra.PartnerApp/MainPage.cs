using Microsoft.AspNetCore.Components.WebView.Maui;
using Alnotra.Ops.Ui.Shell;

namespace Alnotra.PartnerApp;

/// <summary>The app's one page: a BlazorWebView rendering the Ops shell into the host page.</summary>
public sealed class MainPage : ContentPage
{
    public MainPage()
    {
        var webView = new BlazorWebView { HostPage = "wwwroot/index.html" };
        webView.RootComponents.Add(new RootComponent { Selector = "#app", ComponentType = typeof(OpsRoot) });
        Content = webView;
    }
}
