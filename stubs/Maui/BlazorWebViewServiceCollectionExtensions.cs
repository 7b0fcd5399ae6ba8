// Stand-in for Microsoft.Extensions.DependencyInjection.BlazorWebViewServiceCollectionExtensions
// .AddMauiBlazorWebView (package Microsoft.AspNetCore.Components.WebView.Maui, which no registry
// here serves). The real call registers the web view's Blazor services; with no web view to host
// them on plain net10.0, the stand-in registers nothing.
namespace Microsoft.Extensions.DependencyInjection;

public static class BlazorWebViewServiceCollectionExtensions
{
    /// <summary>Stand-in: leaves the services as they are.</summary>
    public static IServiceCollection AddMauiBlazorWebView(this IServiceCollection services) => services;
}
