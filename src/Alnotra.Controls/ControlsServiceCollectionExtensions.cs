using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Alnotra.Controls.Periods;
using Alnotra.Controls.Services;

namespace Alnotra.Controls;

/// <summary>Registers what the controls inject.</summary>
public static class ControlsServiceCollectionExtensions
{
    /// <summary>
    /// The script module, the period resolver (April financial year), the clock, and the browser's
    /// fallbacks for every device seam. Each is added only where the host has not registered its
    /// own, so a host with a scanner or a file system registers those first.
    /// </summary>
    public static IServiceCollection AddAlnotraControls(this IServiceCollection services)
    {
        // One module import per circuit or web view, as IJSRuntime is.
        services.TryAddScoped<OcJs>();
        services.TryAddSingleton<IPeriodResolver>(_ => new CalendarPeriodResolver());
        services.TryAddSingleton(TimeProvider.System);

        services.TryAddSingleton<IDeviceFeatures, NoDeviceFeatures>();
        services.TryAddSingleton<IBarcodeScanner, NoBarcodeScanner>();
        services.TryAddSingleton<IFileShare, NoFileShare>();
        services.TryAddSingleton<IDocumentPrinter, NoDocumentPrinter>();
        services.TryAddSingleton<IOwnerCheck, NoOwnerCheck>();
        services.TryAddScoped<IDraftStore, BrowserDraftStore>();
        services.TryAddScoped<IFileSaver, BrowserFileSaver>();
        services.TryAddScoped<IAppEnvironment, BrowserAppEnvironment>();
        return services;
    }
}
