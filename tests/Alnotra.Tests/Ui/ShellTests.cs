/*
 * Checks the operations shell against the HTTP handler, platform and key-value store that the
 * UiTest base provides. The tests cover picking a server, app settings with the device lock, the
 * lock screen, signing out, and addresses the shell does not route itself. Each test signs in, may
 * navigate with Go, then renders one screen or the whole OpsRoot and waits on its markup.
 * Assertions read back the requests posted with their bearer tokens, what the platform was asked
 * to unlock or save, and the keys left in the store.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using Alnotra.Ops.Client;
using Alnotra.Ops.Ui.Services;
using Alnotra.Ops.Ui.Shell;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace Alnotra.Tests.Ui;

[Collection("Ui")]
public sealed class ShellTests : UiTest
{
    [Fact]
    public void Server_settings_take_a_preset_or_typed_https_addresses_and_refuse_http()
    {
        SignedIn();
        var saved = 0;
        // saved counts OnSaved raises; it is the only sign a post was accepted, and it must stay
        // at 2 when the http address is refused.
        var cut = Render<ServerSettings>(p => p.Add(s => s.OnSaved, EventCallback.Factory.Create(this, () => saved++)));

        // Another server ends the sign-in first: its token means nothing there.
        Post(cut, ("preset", "local"));
        cut.WaitForAssertion(() => Assert.Equal(1, saved));
        Assert.Equal("https://localhost:7104", Server.Current.ConsoleUrl);
        Assert.False(Auth.IsSignedIn);
        // The sign-out request carries the token that was current before the switch.
        Assert.Single(Http.Sent, s => s.Uri.AbsolutePath == "/native/v1/signout" && s.Bearer == AccessToken);

        Post(cut, ("preset", "custom"), ("identity", " https://id.test/ "), ("admin", "https://admin.test"), ("console", "https://console.test"));
        cut.WaitForAssertion(() => Assert.Equal(2, saved));
        Assert.Equal(new OpsEnvironment("Custom", "https://id.test", "https://admin.test", "https://console.test"), Server.Current);

        // One http address refuses the whole post, with a message quoting it, and the earlier
        // custom console address stays current.
        Post(cut, ("preset", "custom"), ("identity", "https://id.test"), ("admin", "https://admin.test"), ("console", "http://console.test"));
        Assert.Equal("\"http://console.test\" is not an https address.", cut.Find(".oxmsg-text").TextContent);
        Assert.Equal(2, saved);
        Assert.Equal("https://console.test", Server.Current.ConsoleUrl);
        // A fresh OpsServer over the same store reads back the same environment, so the choice was
        // persisted.
        Assert.Equal(Server.Current, new OpsServer(Store).Current);
    }

    [Fact]
    public void App_settings_show_the_account_switch_the_lock_and_sign_out()
    {
        SignedIn();
        Go("/app/settings");
        var cut = Render<OpsRoot>();
        cut.WaitForAssertion(() => Assert.Contains("App settings", cut.Markup));
        var lockState = Services.GetRequiredService<AppLock>();

        Assert.Contains("Asha Rao", cut.Markup);
        Assert.Contains("Business account", cut.Markup);
        Assert.Contains("Partner", cut.Markup);
        Assert.Contains("1.4 (27)", cut.Markup);
        Assert.Contains("https://id.platform.example", cut.Markup);

        // Turning the lock on asks the device first; a declined prompt leaves it off.
        Platform.Unlocks.Enqueue(false);
        // Only the first prompt is declined; the second press turns the lock on and stores "1"
        // under ops.lock.
        cut.Find("input[role=switch]").Change(true);
        // UnlockReasons records one entry per device prompt.
        cut.WaitForAssertion(() => Assert.Single(Platform.UnlockReasons));
        Assert.False(lockState.Enabled);
        cut.Find("input[role=switch]").Change(true);
        cut.WaitForAssertion(() => Assert.True(lockState.Enabled));
        Assert.Equal("1", Store.Get("ops.lock"));

        // Choosing 5 min sets AfterMinutes to 5 and the description follows it.
        Press(cut, "5 min");
        Assert.Equal(5, lockState.AfterMinutes);
        Assert.Contains("After 5 minute(s) in the background.", cut.Markup);

        // Turning the lock off removes the stored key and raises no prompt, so the count stays at
        // the two from turning it on.
        cut.Find("input[role=switch]").Change(false);
        Assert.False(lockState.Enabled);
        Assert.Null(Store.Get("ops.lock"));
        Assert.Equal(2, Platform.UnlockReasons.Count);

        // Sign out posts signout once with the access token, removes ops.auth and shows the
        // sign-in screen without the ended-session notice.
        Press(cut, "Sign out");
        cut.WaitForAssertion(() => Assert.Contains("Use password", cut.Markup));
        Assert.Single(Http.Sent, s => s.Uri.AbsolutePath == "/native/v1/signout" && s.Bearer == AccessToken);
        Assert.Null(Store.Get("ops.auth"));
        Assert.DoesNotContain("Your sign-in has ended", cut.Markup);
    }

    [Fact]
    public void App_settings_without_a_device_lock_offer_no_switch()
    {
        SignedIn();
        // With CanLock false, settings shows the no-lock text instead of a switch.
        Platform.CanLock = false;
        Go("/app/settings");
        var cut = Render<OpsRoot>();
        cut.WaitForAssertion(() => Assert.Contains("This device has no screen lock", cut.Markup));
        Assert.Empty(cut.FindAll("input[role=switch]"));
    }

    [Fact]
    public void The_lock_screen_unlocks_once_the_device_says_so()
    {
        SignedIn();
        // A stored "1" under ops.lock makes the shell open on the lock screen instead of settings;
        // the queued false answers its first attempt.
        Store.Set("ops.lock", "1");
        Platform.Unlocks.Enqueue(false);
        Go("/app/settings");
        var cut = Render<OpsRoot>();

        // The first attempt runs by itself and is declined.
        cut.WaitForAssertion(() => Assert.Contains("Not unlocked. Try again.", cut.Markup));
        Assert.Contains("Alnotra Ops is locked", cut.Markup);
        Assert.DoesNotContain("App settings", cut.Markup);

        Press(cut, "Unlock");
        cut.WaitForAssertion(() => Assert.Contains("App settings", cut.Markup));
        Assert.DoesNotContain("Alnotra Ops is locked", cut.Markup);
        // Two prompts: the automatic declined one and the one from Unlock.
        Assert.Equal(2, Platform.UnlockReasons.Count);
    }

    [Fact]
    public void The_sign_out_page_signs_out_and_shows_the_sign_in_screen()
    {
        SignedIn();
        // Visiting the sign-out address alone signs out, posting signout and removing ops.auth.
        Go("/account/signout");
        var cut = Render<OpsRoot>();

        cut.WaitForAssertion(() => Assert.Contains("Use password", cut.Markup));
        Assert.Single(Http.Sent, s => s.Uri.AbsolutePath == "/native/v1/signout");
        Assert.False(Auth.IsSignedIn);
        Assert.Null(Store.Get("ops.auth"));
    }

    [Fact]
    public void An_unclaimed_address_follows_the_servers_redirect_and_saves_the_file()
    {
        SignedIn();
        // The unclaimed address answers 302 to a relative address with a query; the shell must
        // follow it and fetch the CSV from there.
        On("/old/report", _ => new HttpResponseMessage(HttpStatusCode.Found) { Headers = { Location = new Uri("/reports/day.csv?d=3", UriKind.Relative) } });
        On("/reports/day.csv", _ => new HttpResponseMessage(HttpStatusCode.OK)
        {
            Content = new ByteArrayContent(Encoding.UTF8.GetBytes("a,b\n1,2\n")) { Headers = { ContentType = new MediaTypeHeaderValue("text/csv") } },
        });
        Go("/old/report");
        var cut = Render<OpsRoot>();

        // The notice names the file from the path, shows its 8 bytes as 1 KB and gives where the
        // platform saved it.
        cut.WaitForAssertion(() => Assert.Contains("day.csv · 1 KB · saved to /downloads/day.csv", cut.Markup));
        // The address bar ends on the redirected address, query included.
        Assert.EndsWith("/reports/day.csv?d=3", Services.GetRequiredService<NavigationManager>().Uri);
        var file = Assert.Single(Platform.Saved);
        Assert.Equal("a,b\n1,2\n", Encoding.UTF8.GetString(file.Content));
        // Every request to the console host, the redirect and the file alike, carried the access
        // token.
        Assert.All(Http.Sent.Where(s => s.Uri.Host == "console.platform.example"), s => Assert.Equal(AccessToken, s.Bearer));

        // An address the server does not know says so.
        Go("/nowhere");
        cut.WaitForAssertion(() => Assert.Contains("There is no such screen or file.", cut.Markup));
    }
}
