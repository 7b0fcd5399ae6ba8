using System.Security.Claims;
using Alnotra.Ops.Client;
using Alnotra.Ops.Ui.Components;
using Alnotra.Partner.Ui.Services;
using Alnotra.Partner.Ui.Shell;
using Microsoft.Extensions.DependencyInjection;

namespace Alnotra.Partner.Ui;

/// <summary>Registration for the partner app: its gateway calls, the partner's session, the deck
/// vault, the field outbox and the partner side the shell opens.</summary>
public static class PartnerApp
{
    public static IServiceCollection AddPartnerApp(this IServiceCollection services)
    {
        services.AddSingleton<PartnerApi>();
        services.AddSingleton<PartnerSession>();
        services.AddSingleton<DeckVault>();
        services.AddSingleton<FieldOutbox>();
        services.AddSingleton(new OpsSideInfo(OpsSide.Console, "Alnotra Partner",
            typeof(PartnerApp).Assembly, typeof(PartnerLayout), StartAsync));
        return services;
    }

    /// <summary>
    /// Opens the partner side: the server says who the partner is, the session keeps it, and the
    /// shell is told who is signed in. A refusal here (signed out, not a partner) reaches the shell
    /// as it came.
    /// </summary>
    private static async Task<ClaimsPrincipal> StartAsync(IServiceProvider services, CancellationToken ct)
    {
        var session = services.GetRequiredService<PartnerSession>();
        await session.RefreshAsync();
        var me = session.Me;
        var claims = services.GetRequiredService<OpsAuth>().Claims;
        var identity = new ClaimsIdentity(
        [
            new Claim(ClaimTypes.NameIdentifier, claims?.UserId?.ToString() ?? me.StaffCode ?? me.Code),
            new Claim(ClaimTypes.Name, me.Person),
            new Claim(ClaimTypes.Role, me.Role),
            new Claim("partner_id", me.PartnerId.ToString()),
        ], "Alnotra");

        // Sent for checks or queued while offline, the outbox goes out as soon as the app opens.
        var outbox = services.GetRequiredService<FieldOutbox>();
        await outbox.LoadCountAsync();
        _ = outbox.FlushAsync();
        return new ClaimsPrincipal(identity);
    }
}
