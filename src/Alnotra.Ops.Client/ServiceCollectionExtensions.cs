using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Alnotra.Ops.Contracts;

namespace Alnotra.Ops.Client;

/// <summary>Registration for the gateway client.</summary>
/// <remarks>
/// The environment lives in settings and can change while the app runs,
/// so the gateway reads it when a call is made rather than being built
/// against one address. <c>localHost</c> names the host the local
/// development environment runs on.
/// </remarks>
public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddOpsClient(this IServiceCollection services,
        OpsAppOptions options, string localHost)
    {
        services.AddSingleton(options);
        // A factory, because localHost is a plain string and not a registered service.
        services.AddSingleton(sp => new OpsServer(sp.GetRequiredService<ISettingsStore>(), localHost));
        services.AddSingleton<OpsSession>();
        services.AddSingleton<OpsAuth>();
        services.AddSingleton<OpsGatewayClient>();
        // The one gateway client serves as the contract too, and becomes the
        // shared current gateway when it is first resolved.
        services.AddSingleton<IOpsGateway>(sp =>
        {
            var gateway = sp.GetRequiredService<OpsGatewayClient>();
            // The shared gateway is set only when IOpsGateway is first resolved, not when
            // OpsGatewayClient alone is asked for.
            OpsGateway.Current = gateway;
            return gateway;
        });
        services.AddSingleton<OpsWeb>();
        // Every contracts class built from the gateway alone is registered
        // as a singleton, along with each of its own interfaces resolving to
        // that one instance.
        foreach (var type in typeof(IOpsGateway).Assembly.GetTypes()
            .Where(t => t is { IsClass: true, IsAbstract: false, IsGenericTypeDefinition: false }
                && t.GetConstructors().Length is 1
                && t.GetConstructors()[0].GetParameters() is [var parameter]
                && parameter.ParameterType == typeof(IOpsGateway)))
        {
            // Taken only when the one public constructor has a single IOpsGateway parameter. Any
            // other shape is skipped.
            services.AddSingleton(type);
            // Only interfaces from the type's own assembly are registered, each resolving to that
            // same singleton.
            foreach (var contract in type.GetInterfaces().Where(i => i.Assembly == type.Assembly))
                services.AddSingleton(contract, sp => sp.GetRequiredService(type));
        }
        return services;
    }
}
