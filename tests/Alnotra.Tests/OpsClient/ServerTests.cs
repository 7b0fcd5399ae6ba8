/*
 * Checks OpsServer, which holds the chosen identity, admin and console URLs, keeps them in the
 * host store, and decides when a development certificate may be trusted. The test switches to the
 * local preset and confirms that sign-in and gateway calls follow it. It also checks that
 * OpsSession's side picks the admin or console origin, and that both choices carry over to new
 * instances reading the same store.
 */
using Alnotra.Ops.Client;
using Alnotra.Ops.Contracts;
using Alnotra.Tests.AuthClient;

namespace Alnotra.Tests.OpsClient;

public class ServerTests
{
    [Fact]
    public async Task The_chosen_server_steers_every_call_and_only_development_trusts_local_certificates()
    {
        using var host = new OpsHost((r, _) => r.RequestUri!.AbsolutePath == "/connect/token" ? OpsHost.Tokens("A1") : TestHandler.Json("1"));
        var server = host.Get<OpsServer>();
        Assert.Equal(OpsServer.Production, server.Current);
        Assert.Equal([OpsServer.Production, server.Local], server.Presets);
        Assert.Equal(("https://localhost:7102", "https://localhost:7103", "https://localhost:7104"),
            (server.Local.IdentityUrl, server.Local.AdminUrl, server.Local.ConsoleUrl));
        Assert.False(server.IsDevelopment);
        // Under production, even localhost is not trusted.
        Assert.False(server.TrustsDevelopmentCertificateFor(new Uri("https://localhost:7104/")));

        var changed = 0;
        server.Changed += () => changed++;
        // Set trims spaces and trailing slashes, so these padded URLs end up equal to the local
        // preset.
        server.Set(server.Local with { IdentityUrl = " https://localhost:7102/ ", ConsoleUrl = "https://localhost:7104//" });
        Assert.Equal(server.Local, server.Current);
        Assert.Equal(1, changed);
        Assert.True(server.IsDevelopment);
        foreach (var local in new[] { "https://localhost:7104/", "https://127.0.0.1/", "https://10.0.2.2:7103/", "https://api.LOCALHOST/" })
            Assert.True(server.TrustsDevelopmentCertificateFor(new Uri(local)), local);
        // Look-alikes fail: a name that only starts with localhost, and a neighbouring address.
        foreach (var other in new[] { "https://console.platform.example/", "https://localhost.example.test/", "https://10.0.2.3/" })
            Assert.False(server.TrustsDevelopmentCertificateFor(new Uri(other)), other);

        // Sign-in and calls go to the chosen server; the side picks its host.
        await host.SignInAsync();
        Assert.Equal("https://localhost:7102/connect/token", host.Handler.Sent[^1].Uri.AbsoluteUri);
        var session = host.Get<OpsSession>();
        // Canvas and Admin use the admin origin, and Organisation uses the console origin.
        foreach (var (side, origin) in new[] { (OpsSide.Canvas, "https://localhost:7103"), (OpsSide.Organisation, "https://localhost:7104"), (OpsSide.Admin, "https://localhost:7103") })
        {
            session.Use(side);
            await host.Get<IOpsGateway>().RunAsync("x", false, []);
            Assert.StartsWith(origin + "/app/v1/q/x", host.Handler.Sent[^1].Uri.AbsoluteUri);
        }
        // The Public side also resolves to the console URL.
        Assert.Equal(server.Current.ConsoleUrl, server.Current.BaseFor(OpsSide.Public));

        // The choice and the side are kept for the next start; an unreadable choice is production.
        session.Use(OpsSide.Organisation);
        // A new instance over the same store reads the local choice back.
        Assert.Equal(server.Local, new OpsServer(host.Store, "localhost").Current);
        // A fresh session reads the side saved by Use(Organisation) back as Console.
        Assert.Equal(OpsSide.Console, new OpsSession(host.Store).Side);
        host.Store.Set("ops.server", "{not json");
        // Stored JSON that can't be parsed falls back to production instead of throwing.
        Assert.Equal(OpsServer.Production, new OpsServer(host.Store).Current);

        // Production typed again counts as production.
        server.Set(OpsServer.Production with { AdminUrl = "https://admin.platform.example/" });
        // Production URLs that differ only by a trailing slash still count as production, so
        // development trust stays off.
        Assert.False(server.IsDevelopment);
        Assert.False(server.TrustsDevelopmentCertificateFor(new Uri("https://127.0.0.1/")));
    }
}
