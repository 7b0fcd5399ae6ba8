using Alnotra.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components;

namespace Alnotra.Ops.Ui.Services;

/// <summary>Registers the admin UI's services into the host's DI container.</summary>
///
/// <remarks>
/// <para>A consumer calls <c>services.AddOpsUi()</c> once. <see cref="IAppPlatform"/> is not
/// registered here; the host provides it.</para>
/// </remarks>
public static class UiServiceCollectionExtensions
{
    /// <summary>Registers the services every Ops UI host needs: authorization, the shared
    /// authentication-state object, the per-scope <see cref="ScreenContext"/>,
    /// the anti-forgery null-implementation, the app lock, and the controls'
    /// own services.</summary>
    public static IServiceCollection AddOpsUi(this IServiceCollection services)
    {
        services.AddAuthorizationCore();
        services.AddSingleton<OpsAuthenticationState>();
        // Resolved from the singleton, so both registrations are one instance. A separate
        // registration would hold a state that Set never notifies.
        services.AddSingleton<AuthenticationStateProvider>(sp => sp.GetRequiredService<OpsAuthenticationState>());
        // Each scope gets its own context, though all share the static FormBus form and the
        // singleton user.
        services.AddScoped<ScreenContext>();
        // No anti-forgery token is issued in this host.
        services.AddSingleton<Microsoft.AspNetCore.Components.Forms.AntiforgeryStateProvider, NoAntiforgery>();
        // A singleton, so lock state and background time are shared by every screen. The host must
        // register ISettingsStore and IAppPlatform.
        services.AddSingleton<AppLock>();
        services.AddAlnotraControls();
        return services;
    }

    /// <summary>An anti-forgery state provider that never supplies a token.</summary>
    private sealed class NoAntiforgery : Microsoft.AspNetCore.Components.Forms.AntiforgeryStateProvider
    {
        public override Microsoft.AspNetCore.Components.Forms.AntiforgeryRequestToken? GetAntiforgeryToken() => null;
    }
}
