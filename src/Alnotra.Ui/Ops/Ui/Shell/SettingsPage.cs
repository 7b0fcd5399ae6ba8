/*
 * Renders the app-wide settings page at /app/settings: the signed-in user and side switching, the
 * app lock, the server picker and version details. The page reads from injected services (OpsAuth,
 * AppLock, IAppPlatform, OpsServer) and from the cascaded OpsRoot, which provides side switching,
 * sign-out and restarting the app. OnInitializedAsync asks the platform whether the device can
 * lock, and the lock section offers its controls only when it can. ToggleLock asks the user to
 * pass the platform unlock prompt before turning the lock on. The server section hosts
 * ServerSettings and hands it Root.StartAsync as its save callback.
 */
namespace Alnotra.Ops.Ui.Shell;

using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Alnotra.Ops.Client;
using Alnotra.Ops.Ui.Services;
using Alnotra.Ui.Components.Kit;

/// <summary>
/// One place for everything that belongs to this app rather than to either side:
/// who is signed in, locking the app, which Alnotra it talks to, and what version it
/// is.
/// </summary>
[Route("/app/settings")]
public class SettingsPage : ComponentBase
{
    /// <summary>
    /// False until CanLockAsync returns, so the lock section can first render the no-screen-lock
    /// message and switch to the controls once the task completes and the page renders again.
    /// </summary>
    private bool canLock;

    /// <summary>
    /// Cascaded from an enclosing OpsRoot; when none is present, the side and sign-out buttons are
    /// left out and server saves restart nothing.
    /// </summary>
    [CascadingParameter] private OpsRoot? Root { get; set; }

    [Inject] private IAppPlatform Platform { get; set; } = default!;
    [Inject] private AppLock Lock { get; set; } = default!;
    [Inject] private OpsSession Session { get; set; } = default!;
    [Inject] private OpsAuth Auth { get; set; } = default!;
    [Inject] private OpsAppOptions AppOptions { get; set; } = default!;
    [Inject] private OpsServer Server { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title =>
        {
            title.AddMarkupContent(2, "App settings · Alnotra Ops");
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\n");

        builder.OpenComponent<OxPage>(4);
        builder.AddComponentParameter(5, "Title", "App settings");
        // The eyebrow text comes from the app options, so the page header names whichever app this
        // build is configured as.
        builder.AddComponentParameter(6, "Eyebrow", AppOptions.AppName);
        builder.AddComponentParameter(7, "Icon", "settings");
        builder.AddComponentParameter(8, "SubTitle", "This device: sign-in, lock, server and version.");
        builder.AddAttribute(9, "ChildContent", (RenderFragment)(page =>
        {
            page.OpenElement(10, "div");
            page.AddAttribute(11, "class", "oxk-cols");

            page.OpenComponent<OxSection>(12);
            page.AddComponentParameter(13, "Title", "Signed in");
            page.AddComponentParameter(14, "Icon", "user");
            page.AddAttribute(15, "ChildContent", (RenderFragment)(section =>
            {
                section.OpenComponent<OxDetails>(16);
                section.AddComponentParameter(17, "Columns", 1);
                section.AddAttribute(18, "ChildContent", (RenderFragment)(details =>
                {
                    details.OpenComponent<OxDetail>(19);
                    details.AddComponentParameter(20, "Label", "Name");
                    // Shows a dash when Auth.Claims or its name is null.
                    details.AddComponentParameter(21, "Value", Auth.Claims?.Name ?? "—");
                    details.CloseComponent();
                    details.AddMarkupContent(22, "\n                ");

                    details.OpenComponent<OxDetail>(23);
                    details.AddComponentParameter(24, "Label", "Account");
                    details.AddComponentParameter(25, "Value", Auth.IsStaff ? "Alnotra staff" : "Business account");
                    details.CloseComponent();
                    details.AddMarkupContent(26, "\n                ");

                    details.OpenComponent<OxDetail>(27);
                    details.AddComponentParameter(28, "Label", "Showing");
                    // Shows the same dash when there is no Root or Root has no current side.
                    details.AddComponentParameter(29, "Value", Root?.Side?.Name ?? "—");
                    details.CloseComponent();
                }));
                section.CloseComponent();
                section.AddMarkupContent(30, "\n            ");

                section.OpenElement(31, "div");
                section.AddAttribute(32, "style", "display:flex;gap:8px;flex-wrap:wrap;margin-top:12px");
                if (Root is not null)
                {
                    // Draws one button per available side except the side showing now, comparing
                    // on the Side value rather than on the whole entry.
                    foreach (var side in Root.AvailableSides.Where(s => s.Side != Root.Side?.Side))
                    {
                        section.OpenComponent<OxButton>(33);
                        section.AddComponentParameter(34, "Text", "Open " + side.Name);
                        section.AddComponentParameter(35, "Icon", "repeat");
                        // Each loop iteration gets its own side variable, so every button switches
                        // to the side it was drawn for.
                        section.AddComponentParameter(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Root.SwitchSideAsync(side.Side)));
                        section.CloseComponent();
                    }

                    section.OpenComponent<OxButton>(37);
                    section.AddComponentParameter(38, "Text", "Sign out");
                    section.AddComponentParameter(39, "Icon", "logout");
                    section.AddComponentParameter(40, "Variant", ButtonVariant.DangerOutline);
                    // Sign-out is offered only inside this Root check because the handler is
                    // Root's own method.
                    section.AddComponentParameter(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Root.SignOutAsync));
                    section.CloseComponent();
                }
                section.CloseElement();
            }));
            page.CloseComponent();
            page.AddMarkupContent(42, "\n        ");

            page.OpenComponent<OxSection>(43);
            page.AddComponentParameter(44, "Title", "App lock");
            page.AddComponentParameter(45, "Icon", "lock");
            page.AddComponentParameter(46, "SubTitle", "Ask for the fingerprint, face, PIN or Windows Hello when the app comes back.");
            page.AddAttribute(47, "ChildContent", (RenderFragment)(section =>
            {
                // Returning from the fragment here skips the switch and the delay buttons
                // entirely.
                if (!canLock)
                {
                    section.OpenComponent<OxMessage>(48);
                    section.AddComponentParameter(49, "Severity", Severity.Info);
                    section.AddComponentParameter(50, "Text", "This device has no screen lock, so the app cannot be locked. Set one up in the device's settings first.");
                    section.AddComponentParameter(51, "Dense", true);
                    section.CloseComponent();
                    return;
                }

                section.OpenComponent<OxSwitch>(52);
                section.AddComponentParameter(53, "Name", "lock");
                section.AddComponentParameter(54, "Label", "Lock the app");
                // Checked follows Lock.Enabled on each render, not the switch's own client-side
                // state.
                section.AddComponentParameter(55, "Checked", Lock.Enabled);
                section.AddComponentParameter(56, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ToggleLock));
                section.CloseComponent();
                section.AddMarkupContent(57, "\n                ");

                section.OpenElement(58, "p");
                section.AddAttribute(59, "class", "small muted");
                section.AddContent(60, "After ");
                section.AddContent(61, Lock.AfterMinutes);
                section.AddContent(62, " minute(s) in the background.");
                section.CloseElement();
                section.AddMarkupContent(63, "\n                ");

                section.OpenElement(64, "div");
                section.AddAttribute(65, "style", "display:flex;gap:6px;flex-wrap:wrap");
                // Fixed delay choices in minutes; 0 is labelled "Every time", and the button equal
                // to Lock.AfterMinutes is drawn as Primary, so with AfterMinutes set to 5 the "5
                // min" button is highlighted.
                foreach (var minutes in new[] { 0, 1, 2, 5, 15 })
                {
                    section.OpenComponent<OxButton>(66);
                    section.AddComponentParameter(67, "Text", minutes == 0 ? "Every time" : $"{minutes} min");
                    section.AddComponentParameter(68, "Size", ButtonSize.Small);
                    section.AddComponentParameter(69, "Variant", Lock.AfterMinutes == minutes ? ButtonVariant.Primary : ButtonVariant.Secondary);
                    // Changing the delay needs no confirmation, and the click callback re-renders
                    // this page so the highlight and the "After N minute(s)" text follow the new
                    // value.
                    section.AddComponentParameter(70, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { Lock.AfterMinutes = minutes; }));
                    section.CloseComponent();
                }
                section.CloseElement();
            }));
            page.CloseComponent();

            page.CloseElement();
            page.AddMarkupContent(71, "\n    ");

            page.OpenComponent<OxSection>(72);
            page.AddComponentParameter(73, "Title", "Server");
            page.AddComponentParameter(74, "Icon", "server");
            page.AddAttribute(75, "ChildContent", (RenderFragment)(section =>
            {
                section.OpenComponent<ServerSettings>(76);
                // After a server change, Root restarts the app against it, and renders once the
                // restart has settled (the callback is Root's own method, so Root is the one told
                // to render). Without a Root, saving just completes.
                section.AddComponentParameter(77, "OnSaved", Root is { } root ? EventCallback.Factory.Create(root, root.StartAsync) : EventCallback.Empty);
                section.CloseComponent();
            }));
            page.CloseComponent();
            page.AddMarkupContent(78, "\n    ");

            page.OpenComponent<OxSection>(79);
            page.AddComponentParameter(80, "Title", "About");
            page.AddComponentParameter(81, "Icon", "info");
            page.AddAttribute(82, "ChildContent", (RenderFragment)(section =>
            {
                section.OpenComponent<OxDetails>(83);
                section.AddComponentParameter(84, "Columns", 2);
                section.AddAttribute(85, "ChildContent", (RenderFragment)(details =>
                {
                    details.OpenComponent<OxDetail>(86);
                    details.AddComponentParameter(87, "Label", "Version");
                    // Version and device strings come straight from the platform service.
                    details.AddComponentParameter(88, "Value", Platform.Version);
                    details.CloseComponent();
                    details.AddMarkupContent(89, "\n            ");

                    details.OpenComponent<OxDetail>(90);
                    details.AddComponentParameter(91, "Label", "Device");
                    details.AddComponentParameter(92, "Value", Platform.Platform);
                    details.CloseComponent();
                }));
                section.CloseComponent();
            }));
            page.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // Asked once per page instance, so a screen lock set up while the page is open shows only
        // after the page is created again.
        canLock = await Platform.CanLockAsync();
    }

    /// <summary>
    /// Turning the lock on needs the user to pass the platform unlock prompt; turning it off needs
    /// nothing.
    /// </summary>
    private async Task ToggleLock(ChangeEventArgs e)
    {
        // The switch may report either a bool or a string: true, "true" or "on" turn the lock on,
        // and anything else, including null, turns it off. Example: "on" gives true, "false" gives
        // false.
        var on = e.Value is bool b ? b : e.Value?.ToString() is "true" or "on";
        // If UnlockAsync returns false, the method returns before Lock.Enabled is changed.
        if (on && !await Platform.UnlockAsync("Confirm it is you to lock Alnotra Ops"))
        {
            return;
        }
        Lock.Enabled = on;
    }
}
