/*
 * Runs a multi-stage sign-in card against Ops. Each form submit reads its posted values through F
 * and makes one OpsAuth call inside RunAsync. FollowAsync then turns the returned step's Status
 * into the next Stage, and RenderStage draws that stage inside an AuthFrame. The fields stage,
 * step, error and the flags usePassword, byEmail, resetting and useRecovery are the state that
 * render methods read and handlers write. The Transaction of the last answer is what each
 * follow-up call sends back. A "ready" answer is completed through Auth before OnSignedIn is
 * raised.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Http;
using Alnotra.Core.Auth.Client;
using Alnotra.Core.Common.Validation;
using Alnotra.Ops.Client;
using Alnotra.Ops.Contracts;
using Alnotra.Ops.Ui.Services;
using Alnotra.Ui.Components.Kit;

namespace Alnotra.Ops.Ui.Shell;

/// <summary>
/// Signs the person in. One card that walks the stages Ops reports back.
/// </summary>
/// <remarks>
/// Ops holds the sessions and the flow, so this is only the surface: it posts the
/// form, asks Ops where the person is, and draws the next screen.
/// </remarks>
public class SignInScreen : ComponentBase
{
    /// <summary>Explains why this is showing again, for example when the session ended.</summary>
    [Parameter] public string? Reason { get; set; }

    /// <summary>Someone has signed in.</summary>
    [Parameter] public EventCallback OnSignedIn { get; set; }

    /// <summary>
    /// Supplies the app name shown under the "Sign in" heading on the start stage.
    /// </summary>
    [Inject] private OpsAppOptions AppOptions { get; set; } = default!;
    /// <summary>
    /// Current.Name fills the footer on every stage; IsDevelopment decides whether the start stage
    /// also shows that name after the app name.
    /// </summary>
    [Inject] private OpsServer Server { get; set; } = default!;
    /// <summary>
    /// Every call to Ops goes through this object, and each call returns an AlnotraNativeStep that
    /// FollowAsync acts on.
    /// </summary>
    [Inject] private OpsAuth Auth { get; set; } = default!;
    /// <summary>
    /// Used only to copy the recovery codes to the clipboard.
    /// </summary>
    [Inject] private IAppPlatform Platform { get; set; } = default!;

    /// <summary>
    /// Starts at Stage.Start because that is the enum's first member and so its default value;
    /// RenderStage draws it through its default branch.
    /// </summary>
    private Stage stage;
    /// <summary>
    /// The last answer from Ops. Its Transaction is sent back with every verify, resend, choose and
    /// change call, which dereference it with "!" on the stages that reach them.
    /// </summary>
    private AlnotraNativeStep? step;
    /// <summary>
    /// Shown by ShowProblem on the current stage; handlers clear it before work and RunAsync sets
    /// it from a failed Ops call.
    /// </summary>
    private string? error;
    /// <summary>
    /// A success line shown only on the start stage, set after a finished password reset and
    /// cleared when the next sign-in starts.
    /// </summary>
    private string? notice;
    /// <summary>
    /// Selects the password tab over the code tab on the start stage, which also decides which Auth
    /// start call StartAsync makes.
    /// </summary>
    private bool usePassword;
    /// <summary>
    /// Switches the identifier between email and mobile. It also picks the channel sent on start,
    /// resend and reset, and hides the WhatsApp options.
    /// </summary>
    private bool byEmail;
    /// <summary>
    /// On the second-factor stage, chooses the recovery-code box and call over the authenticator
    /// code.
    /// </summary>
    private bool useRecovery;
    /// <summary>
    /// True from StartResetAsync until Restart. It makes the code stage keep the code locally
    /// instead of verifying it.
    /// </summary>
    private bool resetting;
    /// <summary>
    /// The last identifier read by ReadIdentifier, fed back to the Identifier component so the
    /// typed value survives a re-render.
    /// </summary>
    private string? identifier;
    /// <summary>
    /// The code held by VerifyCodeAsync during a reset, sent later with the new password by
    /// FinishResetAsync.
    /// </summary>
    private string? resetCode;
    /// <summary>
    /// The answer to resume after the recovery codes are dismissed, stored with its codes removed.
    /// </summary>
    private AlnotraNativeStep? afterCodes;
    /// <summary>
    /// The codes listed on the recovery-codes stage and joined for copying.
    /// </summary>
    private IReadOnlyList<string> recoveryCodes = Array.Empty<string>();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The frame owns the card layout; this component supplies only the stage content and a
        // footer with the server's name.
        builder.OpenComponent<AuthFrame>(0);
        // RenderStage is handed over as a fragment, so the frame calls it on each render and it
        // always reads the current stage.
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)RenderStage);
        builder.AddComponentParameter(2, "Footer", (RenderFragment)(footer =>
        {
            // The footer is its own fragment, so its sequence numbers restart at zero without
            // clashing with the outer builder.
            footer.OpenElement(0, "span");
            footer.AddContent(1, Server.Current.Name);
            footer.CloseElement();
        }));
        builder.CloseComponent();
    }

    private void RenderStage(RenderTreeBuilder builder)
    {
        // Each render method uses its own block of sequence numbers (100s, 200s, up to 1000s), so
        // no two stages share numbers when the diff compares renders.
        switch (stage)
        {
            case Stage.Code:
                RenderCode(builder);
                break;
            case Stage.NewPasswordAfterReset:
                RenderNewPasswordAfterReset(builder);
                break;
            case Stage.Mfa:
                RenderMfa(builder);
                break;
            case Stage.MfaSetup:
                RenderMfaSetup(builder);
                break;
            case Stage.RecoveryCodes:
                RenderRecoveryCodes(builder);
                break;
            case Stage.ChangePassword:
                RenderChangePassword(builder);
                break;
            case Stage.Workspace:
                RenderWorkspace(builder);
                break;
            case Stage.Forgot:
                RenderForgot(builder);
                break;
            case Stage.Settings:
                RenderSettings(builder);
                break;
            default:
                RenderStart(builder);
                break;
        }
    }

    /// <summary>
    /// Draws the one-time-code form. The hint falls back to the masked destination when Ops sends
    /// no message. The links offer a resend, WhatsApp only for mobile, and a restart.
    /// </summary>
    private void RenderCode(RenderTreeBuilder builder)
    {
        Heading(builder, 100, "message", "Enter the code");
        builder.OpenElement(103, "p");
        builder.AddAttribute(104, "class", "hint");
        builder.AddContent(105, step?.Message ?? $"We sent a 6-digit code to {step?.MaskedDestination}.");
        builder.CloseElement();
        // ShowProblem takes 106 and 107, so the form starts at 108; each helper's stated count of
        // sequence numbers keeps these gaps consistent.
        ShowProblem(builder, 106, error);
        builder.OpenElement(108, "form");
        builder.AddAttribute(109, "method", "post");
        // The submit is handled here through VerifyCodeAsync; the code itself is read from the
        // posted form under the name "code".
        builder.AddAttribute(110, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, VerifyCodeAsync));
        builder.AddAttribute(111, "novalidate");
        builder.OpenComponent<OxOtp>(112);
        builder.AddComponentParameter(113, "Name", "code");
        builder.AddComponentParameter(114, "Id", "otp-code");
        builder.AddComponentParameter(115, "Label", "Code");
        builder.AddComponentParameter(116, "AutoFocus", true);
        builder.CloseComponent();
        // The same form serves sign-in and reset; during a reset the button only moves on to the
        // new-password stage.
        SubmitButton(builder, 117, resetting ? "Continue" : "Sign in");
        builder.CloseElement();
        if (resetting)
        {
            builder.AddMarkupContent(122, "<p class=\"hint\">Then choose a new password below.</p>");
        }
        builder.OpenElement(123, "p");
        builder.AddAttribute(124, "class", "links");
        builder.AddAttribute(125, "style", "margin-top:12px");
        // Link uses five numbers (126 to 130), so the separator that follows takes 131.
        Link(builder, 126, "Send it again", Click(ResendAsync));
        if (!byEmail)
        {
            Separator(builder, 131);
            Link(builder, 132, "Send on WhatsApp", Click(ResendWhatsAppAsync));
        }
        Separator(builder, 137);
        Link(builder, 138, "Start again", Click(Restart));
        builder.CloseElement();
    }

    /// <summary>
    /// Draws the new-password form that ends a reset, after VerifyCodeAsync has stored the code in
    /// resetCode.
    /// </summary>
    private void RenderNewPasswordAfterReset(RenderTreeBuilder builder)
    {
        Heading(builder, 200, "key", "Choose a new password");
        ShowProblem(builder, 203, error);
        builder.OpenElement(205, "form");
        builder.AddAttribute(206, "method", "post");
        builder.AddAttribute(207, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, FinishResetAsync));
        builder.AddAttribute(208, "novalidate");
        PasswordBox(builder, 209, "password", "np", "New password");
        PasswordBox(builder, 217, "confirm", "np2", "Type it again");
        SubmitButton(builder, 225, "Save the password");
        builder.CloseElement();
        builder.OpenElement(230, "p");
        builder.AddAttribute(231, "class", "links");
        builder.AddAttribute(232, "style", "margin-top:12px");
        // Going back to the code stage keeps resetting set, so the code form still holds its code
        // rather than verifying it.
        Link(builder, 233, "Enter the code again", Click(() =>
        {
            stage = Stage.Code;
            error = null;
        }));
        Separator(builder, 238);
        Link(builder, 239, "Start again", Click(Restart));
        builder.CloseElement();
    }

    /// <summary>
    /// Draws the second-factor form. Either an authenticator code box or a recovery-code text box
    /// is shown, both posting under "code", with an optional trust-device checkbox.
    /// </summary>
    private void RenderMfa(RenderTreeBuilder builder)
    {
        Heading(builder, 300, "shield", "Two-step verification");
        builder.OpenElement(303, "p");
        builder.AddAttribute(304, "class", "hint");
        builder.AddContent(305, useRecovery ? "Enter one of your recovery codes." : "Enter the 6-digit code from your authenticator app.");
        builder.CloseElement();
        ShowProblem(builder, 306, error);
        builder.OpenElement(308, "form");
        builder.AddAttribute(309, "method", "post");
        builder.AddAttribute(310, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, VerifyMfaAsync));
        builder.AddAttribute(311, "novalidate");
        // Both inputs use the name "code", so VerifyMfaAsync reads the same key and only
        // useRecovery decides which Auth call receives it.
        if (useRecovery)
        {
            builder.OpenComponent<OxTextBox>(312);
            builder.AddComponentParameter(313, "Name", "code");
            builder.AddComponentParameter(314, "Id", "mfa-rc");
            builder.AddComponentParameter(315, "Label", "Recovery code");
            builder.AddComponentParameter(316, "Mono", true);
            builder.AddComponentParameter(317, "AutoComplete", "off");
            builder.AddComponentParameter(318, "Required", true);
            builder.AddComponentParameter(319, "AutoFocus", true);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<OxOtp>(320);
            builder.AddComponentParameter(321, "Name", "code");
            builder.AddComponentParameter(322, "Id", "mfa-code");
            builder.AddComponentParameter(323, "Label", "Authenticator code");
            builder.AddComponentParameter(324, "AutoFocus", true);
            builder.CloseComponent();
        }
        // Shown only when the current step's Mfa part says the device may be trusted; a missing
        // step or Mfa part hides it.
        if (step?.Mfa?.CanTrustDevice ?? false)
        {
            builder.OpenComponent<OxCheckBox>(325);
            builder.AddComponentParameter(326, "Name", "trust");
            builder.AddComponentParameter(327, "Value", "true");
            builder.AddComponentParameter(328, "Label", "Trust this device for 30 days");
            builder.CloseComponent();
        }
        SubmitButton(builder, 329, "Verify");
        builder.CloseElement();
        builder.OpenElement(334, "p");
        builder.AddAttribute(335, "class", "links");
        builder.AddAttribute(336, "style", "margin-top:12px");
        // Flipping the mode only changes which input and call are used; the transaction in step
        // stays the same.
        Link(builder, 337, useRecovery ? "Use the authenticator code" : "Use a recovery code", Click(() =>
        {
            useRecovery = !useRecovery;
            error = null;
        }));
        builder.AddMarkupContent(342, "\n");
        Separator(builder, 343);
        Link(builder, 344, "Start again", Click(Restart));
        builder.CloseElement();
    }

    /// <summary>
    /// Draws the authenticator setup stage from the QR image, base32 key and otpauth link in step,
    /// each shown only when present, and a form for the first code.
    /// </summary>
    private void RenderMfaSetup(RenderTreeBuilder builder)
    {
        Heading(builder, 400, "shield", "Set up your authenticator");
        builder.AddMarkupContent(403, "<p class=\"hint\">Alnotra needs an authenticator app for this account. Scan the code with Google Authenticator, Microsoft Authenticator or similar, then enter the 6-digit code it shows.</p>");
        ShowProblem(builder, 404, error);
        if (step?.QrSvg is { } qr)
        {
            builder.OpenElement(406, "div");
            builder.AddAttribute(407, "class", "ops-qr");
            // The SVG is inserted as raw markup through MarkupString rather than as escaped text,
            // so it renders as an image.
            builder.AddContent(408, new MarkupString(qr));
            builder.CloseElement();
        }
        if (step?.SecretBase32 is { } secret)
        {
            builder.OpenElement(409, "p");
            builder.AddAttribute(410, "class", "small");
            builder.AddContent(411, "Or type this key: ");
            builder.OpenElement(412, "span");
            builder.AddAttribute(413, "class", "mono");
            // user-select:all lets one click select the whole key for copying.
            builder.AddAttribute(414, "style", "user-select:all");
            builder.AddContent(415, secret);
            builder.CloseElement();
            builder.CloseElement();
        }
        if (step?.OtpauthUri is { } uri)
        {
            builder.OpenElement(416, "p");
            builder.AddAttribute(417, "class", "small");
            builder.OpenElement(418, "a");
            // An otpauth: link hands the setup to an authenticator app installed on the same
            // device.
            builder.AddAttribute(419, "href", uri);
            builder.AddContent(420, "Open in an authenticator app on this device");
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.OpenElement(421, "form");
        builder.AddAttribute(422, "method", "post");
        builder.AddAttribute(423, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, ConfirmMfaSetupAsync));
        builder.AddAttribute(424, "novalidate");
        builder.OpenComponent<OxOtp>(425);
        builder.AddComponentParameter(426, "Name", "code");
        builder.AddComponentParameter(427, "Id", "setup-code");
        builder.AddComponentParameter(428, "Label", "Code from the app");
        builder.CloseComponent();
        SubmitButton(builder, 429, "Confirm");
        builder.CloseElement();
    }

    /// <summary>
    /// Lists the recovery codes, then offers copy and Continue. Continue resumes the answer that
    /// FollowAsync parked in afterCodes.
    /// </summary>
    private void RenderRecoveryCodes(RenderTreeBuilder builder)
    {
        Heading(builder, 500, "key", "Keep your recovery codes");
        builder.AddMarkupContent(503, "<p class=\"hint\">Each code signs you in once if you lose your phone. Keep them somewhere safe; they are not shown again.</p>");
        builder.OpenElement(504, "ul");
        builder.AddAttribute(505, "class", "mono");
        builder.AddAttribute(506, "style", "columns:2;padding-left:18px");
        // Every list item reuses sequence numbers 507 and 508, as is usual for items drawn in a
        // loop.
        foreach (string code in recoveryCodes)
        {
            builder.OpenElement(507, "li");
            builder.AddContent(508, code);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.OpenComponent<OxButton>(509);
        builder.AddComponentParameter(510, "Text", "Copy them");
        builder.AddComponentParameter(511, "Icon", "copy");
        builder.AddComponentParameter(512, "onclick", Click(CopyCodesAsync));
        builder.CloseComponent();
        builder.AddMarkupContent(513, "\n");
        builder.OpenComponent<OxButton>(514);
        builder.AddComponentParameter(515, "Text", "Continue");
        builder.AddComponentParameter(516, "Variant", ButtonVariant.Primary);
        builder.AddComponentParameter(517, "Block", true);
        builder.AddComponentParameter(518, "onclick", Click(ContinueAfterCodesAsync));
        builder.CloseComponent();
    }

    /// <summary>
    /// Draws the forced password change, using Ops's message as the reason when one is given.
    /// </summary>
    private void RenderChangePassword(RenderTreeBuilder builder)
    {
        Heading(builder, 600, "key", "Choose a new password");
        builder.OpenElement(603, "p");
        builder.AddAttribute(604, "class", "hint");
        builder.AddContent(605, step?.Message ?? "Your password has to be changed before you carry on.");
        builder.CloseElement();
        ShowProblem(builder, 606, error);
        builder.OpenElement(608, "form");
        builder.AddAttribute(609, "method", "post");
        builder.AddAttribute(610, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, ChangePasswordAsync));
        builder.AddAttribute(611, "novalidate");
        PasswordBox(builder, 612, "password", "cp", "New password");
        PasswordBox(builder, 620, "confirm", "cp2", "Type it again");
        SubmitButton(builder, 628, "Save and sign in");
        builder.CloseElement();
    }

    /// <summary>
    /// Draws one button per workspace from the current step, or none when the step or its list is
    /// missing. Buttons for workspaces that cannot be entered are disabled.
    /// </summary>
    private void RenderWorkspace(RenderTreeBuilder builder)
    {
        Heading(builder, 700, "building", "Choose a business");
        ShowProblem(builder, 703, error);
        foreach (AlnotraNativeWorkspace workspace in step?.Workspaces ?? Array.Empty<AlnotraNativeWorkspace>())
        {
            builder.OpenElement(705, "button");
            builder.AddAttribute(706, "type", "button");
            builder.AddAttribute(707, "class", "workspace");
            builder.AddAttribute(708, "disabled", !workspace.CanEnter);
            // The foreach variable is fresh on each pass, so each button's lambda keeps its own
            // TenantId.
            builder.AddAttribute(709, "onclick", Click(() => ChooseAsync(workspace.TenantId)));
            builder.OpenElement(710, "strong");
            builder.AddContent(711, workspace.TenantName);
            builder.CloseElement();
            builder.OpenElement(712, "small");
            builder.AddContent(713, workspace.OrganisationName);
            builder.AddContent(714, " · ");
            builder.AddContent(715, workspace.RoleName);
            builder.AddContent(716, " · ");
            builder.AddContent(717, workspace.Status);
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Draws the reset request, reusing the identifier fields so the email/mobile switch works as
    /// on the start stage.
    /// </summary>
    private void RenderForgot(RenderTreeBuilder builder)
    {
        Heading(builder, 800, "key", "Forgot your password?");
        builder.AddMarkupContent(803, "<p class=\"hint\">We will send a code to your mobile or email; then you choose a new password.</p>");
        ShowProblem(builder, 804, error);
        builder.OpenElement(806, "form");
        builder.AddAttribute(807, "method", "post");
        builder.AddAttribute(808, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, StartResetAsync));
        builder.AddAttribute(809, "novalidate");
        IdentifierFields(builder, 810);
        SubmitButton(builder, 820, "Send the code");
        builder.CloseElement();
        builder.OpenElement(825, "p");
        builder.AddAttribute(826, "class", "links");
        builder.AddAttribute(827, "style", "margin-top:12px");
        Link(builder, 828, "Back to sign in", Click(Restart));
        builder.CloseElement();
    }

    private void RenderSettings(RenderTreeBuilder builder)
    {
        // Saving and cancelling both return to the start stage. The callback is bound to this
        // component, so the change is drawn straight away.
        EventCallback back = EventCallback.Factory.Create(this, () => stage = Stage.Start);
        builder.OpenComponent<ServerSettings>(900);
        builder.AddComponentParameter(901, "OnSaved", back);
        builder.AddComponentParameter(902, "OnCancel", back);
        builder.CloseComponent();
    }

    /// <summary>
    /// Draws the start stage: method tabs, error or reason, optional notice, the identifier, both
    /// method panes in one form, and the forgot and server links.
    /// </summary>
    private void RenderStart(RenderTreeBuilder builder)
    {
        Heading(builder, 1000, "lock", "Sign in");
        builder.OpenElement(1003, "p");
        builder.AddAttribute(1004, "class", "client");
        builder.AddContent(1005, "to ");
        builder.OpenElement(1006, "strong");
        builder.AddContent(1007, AppOptions.AppName);
        builder.CloseElement();
        builder.AddContent(1008, Server.IsDevelopment ? " · " + Server.Current.Name : "");
        builder.CloseElement();

        builder.OpenElement(1009, "nav");
        builder.AddAttribute(1010, "class", "tabs");
        builder.AddAttribute(1011, "aria-label", "Sign-in method");
        builder.OpenElement(1012, "a");
        builder.AddAttribute(1013, "href", "#");
        // The tabs are links with href "#"; preventDefault on their clicks keeps the browser from
        // navigating, and the click only flips usePassword.
        builder.AddAttribute(1014, "class", usePassword ? "" : "active");
        builder.AddAttribute(1015, "onclick", Click(() =>
        {
            usePassword = false;
            error = null;
        }));
        builder.AddEventPreventDefaultAttribute(1016, "onclick", true);
        builder.AddContent(1017, "Get OTP");
        builder.CloseElement();
        builder.AddMarkupContent(1018, "\n");
        builder.OpenElement(1019, "a");
        builder.AddAttribute(1020, "href", "#");
        builder.AddAttribute(1021, "class", usePassword ? "active" : "");
        builder.AddAttribute(1022, "onclick", Click(() =>
        {
            usePassword = true;
            error = null;
        }));
        builder.AddEventPreventDefaultAttribute(1023, "onclick", true);
        builder.AddContent(1024, "Use password");
        builder.CloseElement();
        builder.CloseElement();

        // Reason is shown only while there is no error of the component's own.
        ShowProblem(builder, 1025, error ?? Reason);
        if (notice is not null)
        {
            builder.OpenComponent<OxMessage>(1027);
            builder.AddComponentParameter(1028, "Severity", Severity.Success);
            builder.AddComponentParameter(1029, "Text", notice);
            builder.AddComponentParameter(1030, "Dense", true);
            builder.CloseComponent();
        }

        // A single form holds both panes, and StartAsync reads usePassword to decide which call to
        // make.
        builder.OpenElement(1031, "form");
        builder.AddAttribute(1032, "method", "post");
        builder.AddAttribute(1033, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, StartAsync));
        builder.AddAttribute(1034, "novalidate");
        IdentifierFields(builder, 1035);

        builder.OpenElement(1045, "div");
        builder.AddAttribute(1046, "class", "op-auth-panes");

        builder.OpenElement(1047, "fieldset");
        builder.AddAttribute(1048, "class", "op-auth-pane " + (usePassword ? "on" : ""));
        // A disabled fieldset keeps its controls out of the posted form and stops its buttons
        // submitting, so only the visible pane's values reach StartAsync.
        builder.AddAttribute(1049, "disabled", !usePassword);
        builder.AddAttribute(1050, "aria-hidden", !usePassword);
        builder.OpenComponent<OxTextBox>(1051);
        builder.AddComponentParameter(1052, "Name", "password");
        builder.AddComponentParameter(1053, "Id", "pwd");
        builder.AddComponentParameter(1054, "Type", "password");
        builder.AddComponentParameter(1055, "Label", "Password");
        builder.AddComponentParameter(1056, "AutoComplete", "current-password");
        builder.AddComponentParameter(1057, "PrefixIcon", "lock");
        builder.CloseComponent();
        SubmitButton(builder, 1058, "Sign in");
        builder.CloseElement();

        builder.OpenElement(1063, "fieldset");
        builder.AddAttribute(1064, "class", "op-auth-pane " + (usePassword ? "" : "on"));
        builder.AddAttribute(1065, "disabled", usePassword);
        builder.AddAttribute(1066, "aria-hidden", usePassword);
        builder.OpenElement(1067, "p");
        builder.AddAttribute(1068, "class", "hint");
        builder.AddContent(1069, byEmail ? "We will send a 6-digit code to your email." : "We will send a 6-digit code by SMS unless you choose WhatsApp.");
        builder.CloseElement();
        // With email, only the email channel exists. With mobile, the submit button pressed posts
        // "sms" or "whatsapp" under "channel", which StartAsync reads.
        if (byEmail)
        {
            builder.OpenComponent<OxButton>(1070);
            builder.AddComponentParameter(1071, "Type", "submit");
            builder.AddComponentParameter(1072, "Text", "Get OTP");
            builder.AddComponentParameter(1073, "Variant", ButtonVariant.Primary);
            builder.AddComponentParameter(1074, "Block", true);
            builder.AddComponentParameter(1075, "Name", "channel");
            builder.AddComponentParameter(1076, "Value", "email");
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(1077, "div");
            builder.AddAttribute(1078, "class", "row");
            builder.AddAttribute(1079, "style", "display:flex;gap:8px;flex-wrap:wrap");
            builder.OpenComponent<OxButton>(1080);
            builder.AddComponentParameter(1081, "Type", "submit");
            builder.AddComponentParameter(1082, "Text", "Get OTP");
            builder.AddComponentParameter(1083, "Variant", ButtonVariant.Primary);
            builder.AddComponentParameter(1084, "Name", "channel");
            builder.AddComponentParameter(1085, "Value", "sms");
            builder.CloseComponent();
            builder.OpenComponent<OxButton>(1086);
            builder.AddComponentParameter(1087, "Type", "submit");
            builder.AddComponentParameter(1088, "Text", "Get it on WhatsApp");
            builder.AddComponentParameter(1089, "Variant", ButtonVariant.Outline);
            builder.AddComponentParameter(1090, "Icon", "message");
            builder.AddComponentParameter(1091, "Name", "channel");
            builder.AddComponentParameter(1092, "Value", "whatsapp");
            builder.CloseComponent();
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(1093, "p");
        builder.AddAttribute(1094, "class", "links");
        builder.AddAttribute(1095, "style", "margin-top:14px");
        // Opening the reset request keeps byEmail and identifier, so the person sees the same
        // identifier mode there.
        Link(builder, 1096, "Forgot password?", Click(() =>
        {
            stage = Stage.Forgot;
            error = null;
        }));
        builder.AddMarkupContent(1101, "\n");
        Separator(builder, 1102);
        builder.AddMarkupContent(1103, "\n");
        // The error is left as it is here; the settings stage draws no error line.
        Link(builder, 1104, "Server", Click(() =>
        {
            stage = Stage.Settings;
        }));
        builder.CloseElement();
    }

    /// <summary>The card's icon and title. Uses three sequence numbers.</summary>
    private static void Heading(RenderTreeBuilder builder, int seq, string icon, string title)
    {
        // Takes seq to seq+2. The title is inserted as markup, and each caller here passes a fixed
        // literal.
        builder.OpenComponent<CardIcon>(seq);
        builder.AddComponentParameter(seq + 1, "Name", icon);
        builder.CloseComponent();
        builder.AddMarkupContent(seq + 2, $"<h1>{title}</h1>");
    }

    /// <summary>The error line. Uses two sequence numbers.</summary>
    private static void ShowProblem(RenderTreeBuilder builder, int seq, string? text)
    {
        // Takes seq and seq+1; the Problem component is rendered even when text is null.
        builder.OpenComponent<Problem>(seq);
        builder.AddComponentParameter(seq + 1, "Text", text);
        builder.CloseComponent();
    }

    /// <summary>The wide primary submit button. Uses five sequence numbers.</summary>
    private static void SubmitButton(RenderTreeBuilder builder, int seq, string text)
    {
        // Takes seq to seq+4 and renders a full-width primary submit button.
        builder.OpenComponent<OxButton>(seq);
        builder.AddComponentParameter(seq + 1, "Type", "submit");
        builder.AddComponentParameter(seq + 2, "Text", text);
        builder.AddComponentParameter(seq + 3, "Variant", ButtonVariant.Primary);
        builder.AddComponentParameter(seq + 4, "Block", true);
        builder.CloseComponent();
    }

    /// <summary>A box for a new password. Uses eight sequence numbers.</summary>
    private static void PasswordBox(RenderTreeBuilder builder, int seq, string name, string id, string label)
    {
        // Takes seq to seq+7. "new-password" autocomplete lets the browser offer a generated
        // password instead of the stored one.
        builder.OpenComponent<OxTextBox>(seq);
        builder.AddComponentParameter(seq + 1, "Name", name);
        builder.AddComponentParameter(seq + 2, "Id", id);
        builder.AddComponentParameter(seq + 3, "Type", "password");
        builder.AddComponentParameter(seq + 4, "Label", label);
        builder.AddComponentParameter(seq + 5, "AutoComplete", "new-password");
        builder.AddComponentParameter(seq + 6, "Required", true);
        builder.AddComponentParameter(seq + 7, "PrefixIcon", "lock");
        builder.CloseComponent();
    }

    /// <summary>A link that runs an action instead of navigating. Uses five sequence numbers.</summary>
    private static void Link(RenderTreeBuilder builder, int seq, string text, EventCallback<MouseEventArgs> onClick)
    {
        // Takes seq to seq+4. href "#" with preventDefault on click keeps the page in place while
        // the callback runs.
        builder.OpenElement(seq, "a");
        builder.AddAttribute(seq + 1, "href", "#");
        builder.AddAttribute(seq + 2, "onclick", onClick);
        builder.AddEventPreventDefaultAttribute(seq + 3, "onclick", true);
        builder.AddContent(seq + 4, text);
        builder.CloseElement();
    }

    /// <summary>
    /// The dot is hidden from screen readers, so only the link texts are announced.
    /// </summary>
    private static void Separator(RenderTreeBuilder builder, int seq) =>
        builder.AddMarkupContent(seq, "<span aria-hidden=\"true\"> · </span>");

    /// <summary>The identifier field and the switch between mobile and email. Uses ten sequence numbers.</summary>
    private void IdentifierFields(RenderTreeBuilder builder, int seq)
    {
        // Takes seq to seq+9, the last five being the toggle Link.
        builder.OpenComponent<Identifier>(seq);
        builder.AddComponentParameter(seq + 1, "ByEmail", byEmail);
        builder.AddComponentParameter(seq + 2, "Value", identifier);
        builder.CloseComponent();
        builder.OpenElement(seq + 3, "p");
        builder.AddAttribute(seq + 4, "class", "switch-id");
        Link(builder, seq + 5, byEmail ? "Use mobile number instead" : "Use email instead", Click(ToggleEmail));
        builder.CloseElement();
    }

    /// <summary>
    /// Handlers are bound to this component, so it re-renders after each one finishes; both
    /// overloads exist so sync and async actions can be passed.
    /// </summary>
    private EventCallback<MouseEventArgs> Click(Action action) =>
        EventCallback.Factory.Create<MouseEventArgs>(this, action);

    private EventCallback<MouseEventArgs> Click(Func<Task> action) =>
        EventCallback.Factory.Create<MouseEventArgs>(this, action);

    /// <summary>One form carries every stage, so it is grabbed from the message posted with it.</summary>
    private static string? F(string key)
    {
        // A missing form, a missing key and an empty value all come back as null, so callers test
        // only for null or blank.
        string? value = FormBus.Current?[key].ToString();
        return string.IsNullOrEmpty(value) ? null : value;
    }

    private void ToggleEmail()
    {
        // Flipping the mode changes which posted field ReadIdentifier reads ("identifier" or
        // "mobile") and the channel later calls send.
        byEmail = !byEmail;
        error = null;
    }

    private void Restart()
    {
        // Returns to the first stage and drops the transaction, error, reset mode and recovery
        // mode. usePassword, byEmail, identifier and notice are left as they are.
        stage = Stage.Start;
        step = null;
        error = null;
        resetting = false;
        useRecovery = false;
    }

    /// <summary>Describes the number the person is asked for.</summary>
    private const string IndianNational = "10-digit mobile number";

    /// <summary>The identifier before <c>Continue</c>, by the mode email changes. Null when it is wrong.</summary>
    private string? ReadIdentifier()
    {
        // Returns the identifier to send or null after setting error. Email is only trimmed and
        // checked for being non-empty; the result is also stored in identifier for the next
        // render.
        if (byEmail)
        {
            string? address = F("identifier")?.Trim();
            if (string.IsNullOrEmpty(address))
            {
                error = "Enter your email.";
                return null;
            }
            return identifier = address;
        }

        // Mobile is read from the "mobile" field, with the dial code posted separately as
        // "mobileDial".
        string? typed = F("mobile");
        if (string.IsNullOrWhiteSpace(typed))
        {
            error = "Enter your mobile number.";
            return null;
        }

        // A name or handle is not a number at all, and one with digits in it
        // would lose them when the rest is read as a phone number.
        string? number = typed.Any(char.IsLetter)
            ? null
            : MobileNumber.Normalise(MobileNumber.Combine(typed, F("mobileDial")), "+91");
        // Any letter rejects the input before MobileNumber runs. Otherwise null from Normalise,
        // with "+91" passed as the default prefix, also ends here with the digits-only message.
        if (number is null)
        {
            error = $"Enter a {IndianNational} (digits only).";
            return null;
        }
        return identifier = number;
    }

    // === Stage 1: identifier ============================================
    private async Task StartAsync()
    {
        // Clears old messages, reads the identifier, then starts either a password or a code
        // sign-in; any early return leaves the error in place for the start stage to show.
        error = null;
        notice = null;
        if (ReadIdentifier() is not { } id)
        {
            return;
        }

        if (usePassword)
        {
            // Only emptiness is checked here; whether the password is right is decided by Ops.
            string? password = F("password");
            if (string.IsNullOrEmpty(password))
            {
                error = "Enter your password.";
                return;
            }
            await RunAsync(() => Auth.StartPasswordAsync(id, password));
        }
        else
        {
            // With email the channel is always "email"; otherwise it is the submit button's posted
            // value, or "sms" when none came through.
            await RunAsync(() => Auth.StartOtpAsync(id, byEmail ? "email" : (F("channel") ?? "sms")));
        }
    }

    private Task ResendAsync()
    {
        // With no transaction there is nothing to resend, so the task completes without a call.
        // The channel is email or sms only, even if the first code went by WhatsApp.
        string? txn = step?.Transaction;
        return txn is null ? Task.CompletedTask : RunAsync(() => Auth.ResendOtpAsync(txn, byEmail ? "email" : "sms"));
    }

    private Task ResendWhatsAppAsync()
    {
        // The same as ResendAsync, but asks Ops to resend on WhatsApp against the same
        // transaction.
        string? txn = step?.Transaction;
        return txn is null ? Task.CompletedTask : RunAsync(() => Auth.ResendOtpAsync(txn, "whatsapp"));
    }

    // === Stage 2: one-time code =========================================
    private async Task VerifyCodeAsync()
    {
        // A blank code stops here with an error and no call to Ops.
        string? code = F("code");
        if (string.IsNullOrWhiteSpace(code))
        {
            error = "Enter the code.";
            return;
        }

        // In the reset journey the code is held until the new password is in too.
        if (resetting)
        {
            // No call is made yet. FinishResetAsync later sends this code with the new password in
            // one request against the same transaction.
            resetCode = code;
            error = null;
            stage = Stage.NewPasswordAfterReset;
            return;
        }

        // Outside a reset the code is verified at once against the transaction from the
        // "code_sent" answer.
        await RunAsync(() => Auth.VerifyOtpAsync(step!.Transaction, code));
    }

    // === Stage 3: second factor =========================================
    private async Task VerifyMfaAsync()
    {
        // The code is sent as typed; whether it is checked as a recovery code or an authenticator
        // code depends only on useRecovery.
        string? code = F("code");
        if (string.IsNullOrWhiteSpace(code))
        {
            error = "Enter the code.";
            return;
        }

        // The checkbox posts "true" as its Value; "on" is what browsers post for a checkbox
        // without a value. Anything else, including absence, means false.
        bool trust = F("trust") is "true" or "on";

        await RunAsync(() => useRecovery
            ? Auth.VerifyRecoveryCodeAsync(step!.Transaction, code, trust)
            : Auth.VerifyMfaAsync(step!.Transaction, code, trust));
    }

    /// <summary>
    /// An account with no second factor has to set one up. Ops hands back the key
    /// and the QR code for it; the authenticator app on the phone produces the code.
    /// </summary>
    private async Task ConfirmMfaSetupAsync()
    {
        // Sends the first authenticator code to confirm the key shown on the setup stage.
        string? code = F("code");
        if (string.IsNullOrWhiteSpace(code))
        {
            error = "Enter the code from the app.";
            return;
        }

        await RunAsync(() => Auth.ConfirmMfaSetupAsync(step!.Transaction, code));
    }

    // === Stage 4: password change =======================================
    /// <summary>
    /// The password has to be changed before anything else happens. Ops tells us why
    /// in <see cref="AlnotraNativeStep.Message"/>.
    /// </summary>
    private async Task ChangePasswordAsync()
    {
        // Only the new password must be present; confirm goes to Ops as typed, or as an empty
        // string when none was posted.
        string? password = F("password");
        string? confirm = F("confirm");
        if (string.IsNullOrEmpty(password))
        {
            error = "Enter a new password.";
            return;
        }

        await RunAsync(() => Auth.ChangePasswordAsync(step!.Transaction, password, confirm ?? ""));
    }

    // === Stage 5: which tenant ==========================================
    private Task ChooseAsync(Guid tenantId) =>
        RunAsync(() => Auth.ChooseWorkspaceAsync(step!.Transaction, tenantId));

    // === Forgot password ================================================
    /// <summary>
    /// Sends the code, then lets the person choose the new password
    /// on the next screen. Ops owns both calls.
    /// </summary>
    private async Task StartResetAsync()
    {
        // resetting is set before the call, so the "code_sent" answer opens a code stage that
        // holds the code and says "Continue".
        error = null;
        if (ReadIdentifier() is not { } id)
        {
            return;
        }

        resetting = true;
        await RunAsync(() => Auth.StartPasswordResetAsync(id, byEmail ? "email" : "sms"));
    }

    private async Task FinishResetAsync()
    {
        // Sends the held code, the new password and its confirmation together; an absent code or
        // confirmation goes as an empty string.
        string? password = F("password");
        if (string.IsNullOrEmpty(password))
        {
            error = "Enter a new password.";
            return;
        }

        await RunAsync(() => Auth.FinishPasswordResetAsync(
            step!.Transaction, resetCode ?? "", password, F("confirm") ?? ""));
    }

    // === Recovery codes =================================================
    private async Task CopyCodesAsync() =>
        await Platform.CopyAsync(string.Join(Environment.NewLine, recoveryCodes));

    /// <summary>Carries on once the codes have been seen or copied.</summary>
    private async Task ContinueAfterCodesAsync()
    {
        // afterCodes has its recovery codes removed, so FollowAsync goes on to that answer's
        // status instead of showing the codes again.
        if (afterCodes is { } next)
        {
            await FollowAsync(next);
        }
    }

    /// <summary>Runs a step and follows whatever Ops answers with.</summary>
    private async Task RunAsync(Func<Task<AlnotraNativeStep>> call)
    {
        // Only OpsApiException is caught and shown as the error; any other exception passes to the
        // caller. FollowAsync runs inside the try, so errors from its own Ops calls are caught
        // too.
        error = null;
        try
        {
            await FollowAsync(await call());
        }
        catch (OpsApiException ex)
        {
            error = ex.Message;
        }
    }

    /// <summary>
    /// Moves to whatever Ops has said comes next. The status names are the contract.
    /// </summary>
    private async Task FollowAsync(AlnotraNativeStep next)
    {
        // Backup codes are shown once; the sign-in carries on only when dismissed.
        if (next.RecoveryCodes is { Count: > 0 } codes && stage != Stage.RecoveryCodes)
        {
            // Example: a "workspace_required" answer with ten codes first shows the codes.
            // Continue then follows a copy with no codes, which opens the workspace stage or takes
            // the one-workspace shortcut.
            recoveryCodes = codes;
            afterCodes = next with { RecoveryCodes = null };
            step = next;
            stage = Stage.RecoveryCodes;
            return;
        }

        // Every later branch works from this answer, and its Transaction becomes the one sent by
        // the next call.
        step = next;
        switch (next.Status)
        {
            case "code_sent":
                stage = Stage.Code;
                break;
            case "mfa_required":
                // Each new second-factor prompt starts in authenticator mode, whatever mode was
                // left from before.
                useRecovery = false;
                stage = Stage.Mfa;
                break;
            case "mfa_setup_required":
                // The account has no second factor; this fetches and shows the QR code.
                if (next.QrSvg is null && next.SecretBase32 is null && next.Transaction is not null)
                {
                    // The setup answer replaces step wholesale and its status is not read; the
                    // stage is MfaSetup either way.
                    step = await Auth.BeginMfaSetupAsync(next.Transaction);
                }
                stage = Stage.MfaSetup;
                break;
            case "password_change_required":
                stage = Stage.ChangePassword;
                break;
            case "workspace_required":
                // One tenant and nothing to choose: do not make the person press a button.
                var workspaces = next.Workspaces;
                // Exactly one workspace that can be entered is chosen at once through a nested
                // RunAsync, whose answer is followed in turn. Zero, several, or one that cannot be
                // entered shows the list.
                if (workspaces is { Count: 1 } && workspaces[0].CanEnter)
                {
                    await RunAsync(() => Auth.ChooseWorkspaceAsync(next.Transaction!, workspaces[0].TenantId));
                    break;
                }
                stage = Stage.Workspace;
                break;
            case "password_reset":
                // The password is changed and the session looked for is gone: back to
                // a fresh sign-in, ready for the new password.
                Restart();
                // Set after Restart so the start stage shows it. usePassword then selects the
                // password tab for the new password.
                notice = next.Message ?? "Your password is changed. Sign in with it now.";
                usePassword = true;
                break;
            case "ready":
                // CompleteAsync is awaited first, so the parent hears of the sign-in only after
                // that call returns without throwing.
                await Auth.CompleteAsync(next);
                await OnSignedIn.InvokeAsync();
                break;
            default:
                // A status this build does not understand gets a clear message rather than a blank card.
                error = next.Message ?? $"Alnotra answered \"{next.Status}\", which this app does not know. It may need updating.";
                break;
        }
    }

    /// <summary>
    /// Start is the first member, so it is the default for the stage field and the branch
    /// RenderStage falls back to.
    /// </summary>
    private enum Stage
    {
        Start,
        Code,
        Mfa,
        MfaSetup,
        RecoveryCodes,
        ChangePassword,
        Workspace,
        Forgot,
        NewPasswordAfterReset,
        Settings,
    }
}
