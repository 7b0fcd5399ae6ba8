/*
 * Walks the sign-in screen through each answer the identity server can give: password, one-time
 * code, second factor, forced authenticator set-up, forced password change, choosing a business
 * and resetting a forgotten password. Step and On register canned JSON replies for paths under
 * /native/v1, and IssuesTokens answers the ticket exchange at /connect/token. A flow finishes only
 * when a reply is ready with a ticket. Only then is the token endpoint called and OnSignedIn
 * raised, which signedIn counts. Sent returns the bodies posted to a path, so assertions check the
 * exact JSON the screen built.
 */
using Alnotra.Ops.Ui.Shell;
using Alnotra.Tests.AuthClient;
using Bunit;
using Microsoft.AspNetCore.Components;

namespace Alnotra.Tests.Ui;

[Collection("Ui")]
public sealed class SignInTests : UiTest
{
    /// <summary>
    /// Every flow that completes expects exactly 1; the reset flow expects 0.
    /// </summary>
    private int signedIn;

    private IRenderedComponent<SignInScreen> Screen() =>
        Render<SignInScreen>(p => p.Add(s => s.OnSignedIn, EventCallback.Factory.Create(this, () => signedIn++)));

    /// <summary>The password tab, with the mobile number as the app's own field posts it.</summary>
    private void PostPassword<T>(IRenderedComponent<T> cut) where T : IComponent
    {
        Press(cut, "Use password");
        // The dial code and the ten digits are sent joined, as 919876543210.
        Post(cut, ("mobile", "9876543210"), ("mobileDial", "+91"), ("password", "pw 1"));
    }

    [Fact]
    public void Password_signs_in_and_opens_the_shell()
    {
        // The reply depends on the posted password: "pw 1" gets a ready ticket, anything else a
        // 400 whose description the screen shows.
        On("/native/v1/signin/password", body => body.Contains("\"password\":\"pw 1\"")
            ? TestHandler.Json("{\"status\":\"ready\",\"ticket\":\"T1\"}")
            : TestHandler.Json("{\"error\":\"invalid_grant\",\"error_description\":\"Wrong password.\"}", System.Net.HttpStatusCode.BadRequest));
        IssuesTokens();
        // Starting on settings shows the sign-in screen in its place, and settings appears only
        // once sign-in completes.
        Go("/app/settings");
        var cut = Render<OpsRoot>();
        cut.WaitForAssertion(() => Assert.Contains("Use password", cut.Markup));

        Press(cut, "Use password");
        Post(cut, ("mobile", "9876543210"), ("mobileDial", "+91"), ("password", "wrong"));
        cut.WaitForAssertion(() => Assert.Contains("Wrong password.", cut.Markup));
        // A refused password never reaches the token endpoint.
        Assert.Empty(Sent("/connect/token"));

        Post(cut, ("mobile", "9876543210"), ("mobileDial", "+91"), ("password", "pw 1"));
        cut.WaitForAssertion(() => Assert.Contains("App settings", cut.Markup));
        // [^1] takes the last posted body, the accepted one; the number is sent as the dial code
        // without its plus, followed by the digits.
        Assert.Contains("919876543210\"", Sent("/native/v1/signin/password")[^1]);
        Assert.Contains("ticket=T1", Sent("/connect/token").Single());
        Assert.Contains("Asha Rao", cut.Markup);
        // The tokens are kept under ops.auth.
        Assert.NotNull(Store.Get("ops.auth"));
    }

    [Fact]
    public void One_time_code_is_sent_resent_and_verified()
    {
        Step("signin/otp/start", "{\"status\":\"code_sent\",\"transaction\":\"t1\",\"masked_destination\":\"+91 ••••• •3210\"}");
        Step("signin/otp/resend", "{\"status\":\"code_sent\",\"transaction\":\"t1\",\"masked_destination\":\"+91 ••••• •3210\"}");
        Step("signin/otp/verify", "{\"status\":\"ready\",\"ticket\":\"T1\"}");
        IssuesTokens();
        var cut = Screen();

        // The pressed button's name and value choose the channel.
        Post(cut, ("mobile", "9876543210"), ("mobileDial", "+91"), ("channel", "whatsapp"));
        cut.WaitForAssertion(() => Assert.Contains("We sent a 6-digit code to +91 ••••• •3210.", cut.Markup));
        // The start request names whatsapp as its channel.
        Assert.Contains("\"channel\":\"whatsapp\"", Sent("/native/v1/signin/otp/start").Single());

        Press(cut, "Send it again");
        // Resending reuses transaction t1 but goes by sms, not the whatsapp chosen at start.
        cut.WaitForAssertion(() => Assert.Contains("\"transaction\":\"t1\",\"channel\":\"sms\"", Sent("/native/v1/signin/otp/resend").Single()));

        // Spaces around the code are trimmed before verify.
        Post(cut, ("code", " 123456 "));
        cut.WaitForAssertion(() => Assert.Equal(1, signedIn));
        Assert.Contains("\"code\":\"123456\"", Sent("/native/v1/signin/otp/verify").Single());
        Assert.True(Auth.IsSignedIn);
    }

    [Fact]
    public void Second_factor_takes_an_authenticator_or_a_recovery_code_and_trusts_the_device()
    {
        // mfa_required with can_trust_device true makes the screen offer the 30-day trust option.
        Step("signin/password", "{\"status\":\"mfa_required\",\"transaction\":\"t1\",\"mfa\":{\"methods\":[\"totp\"],\"can_trust_device\":true}}");
        // Only a body with recovery_code succeeds, so the authenticator code is always refused and
        // the test sees both the error and the switch.
        On("/native/v1/signin/mfa", body => body.Contains("recovery_code")
            ? TestHandler.Json("{\"status\":\"ready\",\"ticket\":\"T1\"}")
            : TestHandler.Json("{\"error\":\"invalid_grant\",\"error_description\":\"That code did not work.\"}", System.Net.HttpStatusCode.BadRequest));
        IssuesTokens();
        var cut = Screen();

        PostPassword(cut);
        cut.WaitForAssertion(() => Assert.Contains("Trust this device for 30 days", cut.Markup));
        // The trust value "true" is posted as trust_device true next to the code.
        Post(cut, ("code", "111111"), ("trust", "true"));
        cut.WaitForAssertion(() => Assert.Contains("That code did not work.", cut.Markup));
        Assert.Contains("\"code\":\"111111\",\"trust_device\":true", Sent("/native/v1/signin/mfa").Single());

        Press(cut, "Use a recovery code");
        // Switching to a recovery code clears the earlier error at once.
        Assert.DoesNotContain("That code did not work.", cut.Markup);
        // A checkbox's "on" is also read as true.
        Post(cut, ("code", "ABCD-EFGH"), ("trust", "on"));
        cut.WaitForAssertion(() => Assert.Equal(1, signedIn));
        Assert.Contains("\"recovery_code\":\"ABCD-EFGH\",\"trust_device\":true", Sent("/native/v1/signin/mfa")[^1]);
    }

    [Fact]
    public void Forced_authenticator_set_up_shows_the_recovery_codes_before_signing_in()
    {
        Step("signin/password", "{\"status\":\"mfa_setup_required\",\"transaction\":\"t1\"}");
        // Set-up is forced: begin returns a secret and an SVG QR image, and confirm returns the
        // ticket with recovery codes.
        Step("signin/mfa/setup/begin", "{\"status\":\"mfa_setup_required\",\"transaction\":\"t1\",\"secret_base32\":\"JBSWY3DP\",\"qr_svg\":\"<svg id=\\\"qr\\\"></svg>\"}");
        Step("signin/mfa/setup/confirm", "{\"status\":\"ready\",\"ticket\":\"T1\",\"recovery_codes\":[\"a1b2\",\"c3d4\"]}");
        IssuesTokens();
        var cut = Screen();

        PostPassword(cut);
        cut.WaitForAssertion(() => Assert.Contains("JBSWY3DP", cut.Markup));
        // The QR SVG is rendered as markup, not escaped text, so its element can be found by id.
        Assert.NotNull(cut.Find(".ops-qr svg#qr"));
        Post(cut, ("code", "222222"));
        cut.WaitForAssertion(() => Assert.Contains("Keep your recovery codes", cut.Markup));
        Assert.Equal(["a1b2", "c3d4"], cut.FindAll("ul.mono li").Select(li => li.TextContent));
        // Although confirm returned a ticket, no token request is made while the codes are shown;
        // Continue starts it.
        Assert.Empty(Sent("/connect/token"));

        Press(cut, "Copy them");
        // The copied text joins the codes with the environment's newline.
        cut.WaitForAssertion(() => Assert.Equal("a1b2" + Environment.NewLine + "c3d4", Platform.Copied));
        Press(cut, "Continue");
        cut.WaitForAssertion(() => Assert.Equal(1, signedIn));
        Assert.Single(Sent("/connect/token"));
    }

    [Fact]
    public void Forced_password_change_sends_the_new_password_and_signs_in()
    {
        Step("signin/password", "{\"status\":\"password_change_required\",\"transaction\":\"t1\",\"message\":\"Your password has expired.\"}");
        Step("signin/password/change", "{\"status\":\"ready\",\"ticket\":\"T1\"}");
        IssuesTokens();
        var cut = Screen();

        PostPassword(cut);
        cut.WaitForAssertion(() => Assert.Contains("Your password has expired.", cut.Markup));
        Post(cut, ("password", ""));
        // An empty new password is refused on the screen without waiting for a reply.
        Assert.Contains("Enter a new password.", cut.Markup);
        Post(cut, ("password", "n3w pass"), ("confirm", "n3w pass"));
        cut.WaitForAssertion(() => Assert.Equal(1, signedIn));
        // Both the new password and its confirmation are posted.
        Assert.Contains("\"new_password\":\"n3w pass\",\"confirm\":\"n3w pass\"", Sent("/native/v1/signin/password/change").Single());
    }

    [Fact]
    public void Choosing_a_business_enters_it()
    {
        // Two workspaces, the second Suspended with can_enter false.
        Step("signin/password", "{\"status\":\"workspace_required\",\"transaction\":\"t1\",\"workspaces\":["
            + "{\"tenant_id\":\"11111111-1111-1111-1111-111111111111\",\"tenant_name\":\"Rao Traders\",\"organisation_name\":\"Rao\",\"role_name\":\"Owner\",\"status\":\"Active\",\"can_enter\":true},"
            + "{\"tenant_id\":\"22222222-2222-2222-2222-222222222222\",\"tenant_name\":\"Old Shop\",\"organisation_name\":\"Rao\",\"role_name\":\"Owner\",\"status\":\"Suspended\",\"can_enter\":false}]}");
        Step("signin/workspace", "{\"status\":\"ready\",\"ticket\":\"T1\"}");
        IssuesTokens();
        var cut = Screen();

        PostPassword(cut);
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("button.workspace").Count));
        // A business that cannot be entered is still listed, but its button is disabled.
        Assert.True(cut.FindAll("button.workspace")[1].HasAttribute("disabled"));
        cut.FindAll("button.workspace")[0].Click();
        cut.WaitForAssertion(() => Assert.Equal(1, signedIn));
        // Clicking the first business sends its tenant_id.
        Assert.Contains("\"tenant_id\":\"11111111-1111-1111-1111-111111111111\"", Sent("/native/v1/signin/workspace").Single());
    }

    [Fact]
    public void Forgot_password_sends_a_code_then_sets_the_new_password()
    {
        Step("password/reset/start", "{\"status\":\"code_sent\",\"transaction\":\"t2\",\"masked_destination\":\"+91 ••••• •3210\"}");
        On("/native/v1/password/reset/finish", body => body.Contains("\"code\":\"333333\"")
            ? TestHandler.Json("{\"status\":\"password_reset\"}")
            : TestHandler.Json("{\"error\":\"invalid_grant\",\"error_description\":\"The code is wrong.\"}", System.Net.HttpStatusCode.BadRequest));
        var cut = Screen();

        Press(cut, "Forgot password?");
        Post(cut, ("mobile", "98765"), ("mobileDial", "+91"));
        // Five digits fail the ten-digit check on the screen, before any request.
        Assert.Contains("Enter a 10-digit mobile number (digits only).", cut.Markup);
        Post(cut, ("mobile", "9876543210"), ("mobileDial", "+91"));
        cut.WaitForAssertion(() => Assert.Contains("Then choose a new password below.", cut.Markup));
        // Reset starts by sms with the joined number.
        Assert.Contains("919876543210\",\"channel\":\"sms\"", Sent("/native/v1/password/reset/start").Single());

        // The code is held, not sent, until the new password is in too; a wrong one is told there
        // and leads back to the code.
        Post(cut, ("code", "111111"));
        // The wrong code 111111 is posted only now, together with the password.
        Post(cut, ("password", "n3w"), ("confirm", "n3w"));
        cut.WaitForAssertion(() => Assert.Contains("The code is wrong.", cut.Markup));
        // Going back to the code means the password must be given again afterwards.
        Press(cut, "Enter the code again");
        Post(cut, ("code", "333333"));
        cut.WaitForAssertion(() => Assert.Contains("Save the password", cut.Markup));
        Post(cut, ("password", "n3w"), ("confirm", "n3w"));
        cut.WaitForAssertion(() => Assert.Contains("Your password is changed. Sign in with it now.", cut.Markup));
        // The finishing body carries the reset transaction t2, the corrected code and the new
        // password.
        Assert.Contains("\"transaction\":\"t2\",\"code\":\"333333\",\"new_password\":\"n3w\"", Sent("/native/v1/password/reset/finish")[^1]);
        // A finished reset returns to the password tab instead of signing in, so signedIn stays 0.
        Assert.Contains("active", cut.FindAll("nav.tabs a").Single(a => a.TextContent == "Use password").ClassName);
        Assert.Equal(0, signedIn);
    }
}
