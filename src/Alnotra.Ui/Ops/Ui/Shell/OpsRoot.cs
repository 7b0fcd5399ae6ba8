using System.Reflection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using Alnotra.Ops.Client;
using Alnotra.Ops.Contracts;
using Alnotra.Ops.Ui.Components;
using Alnotra.Ops.Ui.Services;
using Ox = Alnotra.Ui.Components.Kit;

namespace Alnotra.Ops.Ui.Shell;

/// <summary>
/// The one root component. It keeps exactly one thing on screen: a splash while the
/// app starts, the <see cref="SignInScreen"/> while nobody is signed in, a failure card
/// when the chosen side cannot be opened, the lock screen when the app is locked, and
/// otherwise the router of the side that was opened.
///
/// Starting is all one operation (<see cref="StartAsync"/>): make sure the sign-in
/// works, decide which side opens, then show the shell — built once, already ready.
/// </summary>
public class OpsRoot : ComponentBase, IDisposable
{
    [Inject] private IJSRuntime JS { get; set; } = null!;
    [Inject] private AppLock Lock { get; set; } = null!;
    [Inject] private IEnumerable<OpsSideInfo> Sides { get; set; } = null!;
    [Inject] private IServiceProvider Services { get; set; } = null!;
    [Inject] private NavigationManager Nav { get; set; } = null!;
    [Inject] private ScreenContext Screen { get; set; } = null!;
    [Inject] private OpsAuthenticationState AuthState { get; set; } = null!;
    [Inject] private OpsServer Server { get; set; } = null!;
    [Inject] private OpsSession Session { get; set; } = null!;
    [Inject] private OpsAuth Auth { get; set; } = null!;

    /// <summary>
    /// Only Ready reaches the router below; the other three states return early in BuildRenderTree,
    /// so nothing under the router is built without a side.
    /// </summary>
    private enum State { Loading, SignedOut, Failed, Ready }

    private State state = State.Loading;
    private string loadingText = "Opening Alnotra…";
    private string? reason, failure;
    private bool showSettings;
    private OpsSideInfo? side, alternative;
    private int navKey;

    // The side's own pages are found by their own routes; this assembly's screens are
    // found on every side.
    private readonly Assembly[] additional = [typeof(OpsRoot).Assembly];

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The lock covers only a started shell. Splash, sign-in and the failure card stay
        // reachable while locked, so a locked app can still be signed into or restarted.
        if (Lock.Locked && state == State.Ready)
        {
            builder.OpenComponent<LockScreen>(0);
            builder.CloseComponent();
            return;
        }

        switch (state)
        {
            case State.Loading:
                builder.OpenComponent<Splash>(1);
                builder.AddComponentParameter(2, "Text", loadingText);
                builder.CloseComponent();
                return;

            case State.SignedOut:
                builder.OpenComponent<SignInScreen>(3);
                builder.AddComponentParameter(4, "Reason", reason);
                // A successful sign-in reruns the whole start, so the side is chosen again for the
                // account that just signed in.
                builder.AddComponentParameter(5, "OnSignedIn", EventCallback.Factory.Create(this, StartAsync));
                builder.CloseComponent();
                return;

            case State.Failed:
                // AuthFrame, not Shell: Shell reads the account from authentication
                // state, which is only set once it has a side. Until a side is decided
                // there is nothing for it to show, and it says "Sign in again" to a
                // user who is still signed in.
                builder.OpenComponent<AuthFrame>(6);
                builder.AddAttribute(7, "ChildContent", (RenderFragment)(frame =>
                {
                    frame.OpenComponent<CardIcon>(8);
                    frame.AddComponentParameter(9, "Name", "alert");
                    frame.CloseComponent();
                    frame.AddMarkupContent(10, "<h1>Could not open Alnotra</h1>");
                    frame.OpenComponent<Ox.OxMessage>(11);
                    frame.AddComponentParameter(12, "Severity", Ox.Severity.Error);
                    frame.AddComponentParameter(13, "Text", failure);
                    frame.AddComponentParameter(14, "Dense", true);
                    frame.CloseComponent();
                    frame.OpenElement(15, "div");
                    frame.AddAttribute(16, "class", "row");
                    frame.AddAttribute(17, "style", "display:flex;gap:8px;margin-top:16px");
                    frame.OpenComponent<Ox.OxButton>(18);
                    frame.AddComponentParameter(19, "Text", "Try again");
                    frame.AddComponentParameter(20, "Icon", "refresh");
                    frame.AddComponentParameter(21, "Variant", Ox.ButtonVariant.Primary);
                    frame.AddComponentParameter(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartAsync));
                    frame.CloseComponent();
                    frame.OpenComponent<Ox.OxButton>(23);
                    frame.AddComponentParameter(24, "Text", "Server settings");
                    frame.AddComponentParameter(25, "Icon", "settings");
                    // This only sets the flag. The EventCallback targets this component, so it
                    // re-renders after the click and the settings panel appears.
                    frame.AddComponentParameter(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => showSettings = true));
                    frame.CloseComponent();
                    frame.OpenComponent<Ox.OxButton>(27);
                    frame.AddComponentParameter(28, "Text", "Sign out");
                    frame.AddComponentParameter(29, "Icon", "logout");
                    frame.AddComponentParameter(30, "Variant", Ox.ButtonVariant.Quiet);
                    frame.AddComponentParameter(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SignOutAsync));
                    frame.CloseComponent();
                    frame.CloseElement();

                    // Copied to a local so the click handler keeps the side shown at render time.
                    // StartAsync sets the field back to null on every retry.
                    var other = alternative;
                    if (other is not null)
                    {
                        frame.OpenElement(32, "p");
                        frame.AddAttribute(33, "class", "small");
                        frame.AddAttribute(34, "style", "margin-top:16px");
                        frame.OpenElement(35, "a");
                        frame.AddAttribute(36, "href", "#");
                        frame.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SwitchSideAsync(other.Side)));
                        // Without this the "#" href would navigate, raise LocationChanged and
                        // renew the screen before the switch begins.
                        frame.AddEventPreventDefaultAttribute(38, "onclick", true);
                        frame.AddContent(39, "Open ");
                        frame.AddContent(40, other.Name);
                        frame.AddContent(41, " instead");
                        frame.CloseElement();
                        frame.CloseElement();
                    }

                    if (showSettings)
                    {
                        frame.OpenComponent<ServerSettings>(42);
                        // Saving restarts from scratch. StartAsync also sets showSettings to
                        // false, which closes this panel.
                        frame.AddComponentParameter(43, "OnSaved", EventCallback.Factory.Create(this, StartAsync));
                        frame.CloseComponent();
                    }
                }));
                builder.CloseComponent();
                return;
        }

        // The screen's HttpContext cascades to every component below it.
        builder.OpenComponent<CascadingValue<HttpContext>>(44);
        builder.AddComponentParameter(45, "Value", Screen.Current);
        // Not fixed, because Screen.Renew replaces Current on every navigation and refresh.
        // Descendants must be told when it changes.
        builder.AddComponentParameter(46, "IsFixed", false);
        builder.AddAttribute(47, "ChildContent", (RenderFragment)(outer =>
        {
            outer.OpenComponent<CascadingValue<OpsRoot>>(48);
            outer.AddComponentParameter(49, "Value", this);
            // Fixed, because this instance never changes for the component's lifetime. Receivers
            // are not tracked for updates.
            outer.AddComponentParameter(50, "IsFixed", true);
            outer.AddAttribute(51, "ChildContent", (RenderFragment)(inner =>
            {
                inner.OpenComponent<CascadingAuthenticationState>(52);
                inner.AddAttribute(53, "ChildContent", (RenderFragment)(router =>
                {
                    router.OpenComponent<Router>(54);
                    // side is non-null here because state becomes Ready only after StartAsync has
                    // assigned it.
                    router.AddComponentParameter(55, "AppAssembly", side!.Pages);
                    router.AddComponentParameter(56, "AdditionalAssemblies", additional);
                    router.AddAttribute(57, "Found", (RenderFragment<RouteData>)(routeData => found =>
                    {
                        found.OpenComponent<AuthorizeRouteView>(58);
                        found.AddComponentParameter(59, "RouteData", routeData);
                        found.AddComponentParameter(60, "DefaultLayout", side!.Layout);
                        found.AddAttribute(61, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => denied =>
                        {
                            denied.OpenComponent<Ox.OxEmpty>(62);
                            denied.AddComponentParameter(63, "Icon", "lock");
                            denied.AddComponentParameter(64, "Text", "Your role does not open this screen.");
                            denied.CloseComponent();
                        }));
                        found.AddAttribute(65, "Authorizing", (RenderFragment)(waiting =>
                        {
                            waiting.OpenComponent<Ox.OxSpinner>(66);
                            waiting.CloseComponent();
                        }));
                        // A new key makes Blazor discard and rebuild the route view. The page runs
                        // its own initialisation again even when the route is unchanged, which is
                        // how refresh and navigation reload it.
                        found.SetKey(navKey);
                        found.CloseComponent();
                    }));
                    router.AddAttribute(67, "NotFound", (RenderFragment)(notFound =>
                    {
                        notFound.OpenComponent<LayoutView>(68);
                        notFound.AddComponentParameter(69, "Layout", side!.Layout);
                        notFound.AddAttribute(70, "ChildContent", (RenderFragment)(layout =>
                        {
                            layout.OpenComponent<ServerAddress>(71);
                            // Keyed for the same reason as the route view. Two unclaimed addresses
                            // in a row would otherwise reuse one instance and never fetch the
                            // second.
                            layout.SetKey(navKey);
                            layout.CloseComponent();
                        }));
                        notFound.CloseComponent();
                    }));
                    // Keyed by side so a switch builds a new Router for the other side's assembly
                    // instead of updating the existing one.
                    router.SetKey(side!.Side);
                    router.CloseComponent();
                }));
                inner.CloseComponent();
            }));
            outer.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Which side a screen is being shown for.
    /// </summary>
    public OpsSideInfo? Side => side;

    /// <summary>
    /// Every side that is registered, in the order the switcher lists them.
    /// </summary>
    public IReadOnlyList<OpsSideInfo> AvailableSides => [.. Sides];

    protected override async Task OnInitializedAsync()
    {
        // The gateway paths read the session's base address, which needs the client
        // settings — and those need file storage. Make the whole service tree
        // reachable before the first side is brought up.
        AppHost.Services = Services;

        // So a screen can start the app again after it has changed the address —
        // it cannot simply turn this component around. InvokeAsync, because a callback
        // may arrive on the thread that made its sign-in request.
        AppHost.Restart = () => InvokeAsync(async () => { await StartAsync(); StateHasChanged(); });

        // So a screen can put its full address in the address bar — asking Blazor to
        // navigate is how the bar starts to show it.
        AppHost.Open = url => InvokeAsync(() => Nav.NavigateTo(url.StartsWith('/') ? url : "/" + url));

        // So an auto-refresh updates the screen in place.
        AppHost.Refresh = RefreshScreen;

        // Resolved once here, after AppHost.Services is set, so the gateway is built before any
        // side starts. A missing registration throws at this point rather than later.
        _ = Services.GetRequiredService<Ops.Contracts.IOpsGateway>();

        // Subscribed before the first start, so a sign-out or lock raised during start-up is not
        // missed. Each subscription is removed in Dispose; a handler left attached keeps this
        // component reachable from the service.
        Nav.LocationChanged += OnLocationChanged;
        Auth.Changed += OnAuthChanged;
        Lock.Changed += OnLockChanged;
        Lock.OnStarted();

        await StartAsync();
    }

    /// <summary>
    /// The whole start-up: who is signed in, which side opens — and then the shell,
    /// built once, for the right side, already signed in.
    ///
    /// Called at first load, again whenever the server address changes, and again
    /// after a sign-in. That is why it throws away the shell it had and builds the
    /// right one: until it has settled there is no shell at all.
    /// </summary>
    public async Task StartAsync()
    {
        // Every run clears the last outcome. This covers the settings panel, the offered side and
        // the shell itself, since Loading renders only the splash.
        showSettings = false;
        alternative = null;
        state = State.Loading;
        loadingText = "Opening Alnotra…";
        // Rendered now so the splash shows while the sign-in loads, not after it.
        StateHasChanged();

        // The session picture is only the SUGGESTION. An organisation's web API does
        // not serve someone who is only staff — its policies insist on an
        // organisation_id claim — so "Administration" on an organisation is asking for
        // a 403 on its first request. And "Organisations" on the canvas would be
        // ignored, since that side only has one build. So start on whatever can
        // actually open.
        await Auth.LoadAsync();

        if (!Auth.IsSignedIn)
        {
            reason = Auth.LastSignOutReason;
            state = State.SignedOut;
            return;
        }

        var wanted = Session.Side;
        // Example: staff asking for Organisation without having chosen it get Canvas, while staff
        // who chose it keep it. Non-staff asking for Canvas get Organisation. An unregistered side
        // also falls back to the default for the account.
        if (!Sides.Any(s => s.Side == wanted) || (Auth.IsStaff ? wanted == OpsSide.Organisation && !Session.ChoseConsole : wanted == OpsSide.Canvas))
        {
            wanted = Auth.IsStaff ? OpsSide.Canvas : OpsSide.Organisation;
        }

        // If the default side is not registered, the first registered side is used. First throws
        // when no side is registered at all.
        side = Sides.FirstOrDefault(s => s.Side == wanted) ?? Sides.First();
        // The resolved side is written back, so the session reflects what actually opened and not
        // what was asked for.
        Session.Use(side.Side);

        try
        {
            var principal = await side.StartAsync(Services, CancellationToken.None);

            // Installed before the shell is rendered, so it is the first thing the
            // authentication state ever says.
            AuthState.Set(principal);

            // A fresh screen context and key, so no page from a previous start or account is
            // reused by the new shell.
            Screen.Renew();
            navKey++;
            state = State.Ready;
        }
        catch (OpsApiException ex) when (ex.IsSignedOut)
        {
            // The stored sign-in is dropped first, so the next start does not load the rejected
            // session again.
            await Auth.ForgetAsync(ex.Message);
            reason = ex.Message;
            state = State.SignedOut;
        }
        catch (OpsApiException ex)
        {
            failure = ex.Message;
            // Another side is offered only when the server refused this side. Other failures leave
            // just retry, settings and sign-out. side is non-null here because it was assigned
            // before the try.
            alternative = ex.IsForbidden ? Sides.FirstOrDefault(s => s.Side != side.Side) : null;
            state = State.Failed;
        }
    }

    /// <summary>
    /// Refreshes the current screen — the refresh button and the automatic refresh.
    /// Bumping the render key re-runs the screen's own load.
    /// </summary>
    public void RefreshScreen()
    {
        Screen.Renew();
        navKey++;
        // Through InvokeAsync because an automatic refresh may call from outside the renderer's
        // context.
        _ = InvokeAsync(StateHasChanged);
    }

    /// <summary>Switches side without signing out.</summary>
    public async Task SwitchSideAsync(OpsSide to)
    {
        Session.Use(to);
        // Choosing Organisation sets the flag that lets staff stay on it at the next start.
        // Choosing any other side clears it again.
        Session.ChoseConsole = to == OpsSide.Organisation;
        // Back to the front of the router, so the new side starts on its own first screen.
        Nav.NavigateTo("/", forceLoad: false, replace: true);
        await StartAsync();
    }

    public async Task SignOutAsync()
    {
        state = State.Loading;
        loadingText = "Signing out…";
        StateHasChanged();

        await Auth.SignOutAsync();
        // Cleared so nothing still reading authentication state sees the previous account.
        AuthState.Clear();
        Session.UseOrganisation(null);
        // A deliberate sign-out shows no reason on the sign-in screen.
        reason = null;
        state = State.SignedOut;

        // Drop whatever screen the last account was on.
        Nav.NavigateTo("/", forceLoad: false, replace: true);
    }

    private void OnLocationChanged(object? sender, LocationChangedEventArgs e)
    {
        // Every new screen gets a fresh screen context and a fresh render key.
        Screen.Renew();
        // The key changes on every navigation, including to the same route, so the page is rebuilt
        // and loads afresh.
        navKey++;
        // The event can be raised outside the renderer's context. The render and the JS calls are
        // marshalled onto it and not awaited.
        _ = InvokeAsync(async () =>
        {
            StateHasChanged();
            try
            {
                // Close a popped-out side panel and start the new screen at the top.
                // Best-effort: could land after the renderer has let go of JS.
                await JS.InvokeVoidAsync("alnotraApp.closeSide");
                await JS.InvokeVoidAsync("alnotraApp.scrollTop");
            }
            catch (JSException) { }
            catch (JSDisconnectedException) { }
        });
    }

    private void OnAuthChanged(string? why)
    {
        // The client signed itself out after its refresh failed — most often because
        // the session was revoked while an old session was still open. Every later
        // request would send the stale token again and 401 itself, so rather than
        // showing the page dead, show the sign-in screen, which asks again.
        if (Auth.IsSignedIn) return;

        // Marshalled because the event may come from the thread that made the request.
        _ = InvokeAsync(() =>
        {
            AuthState.Clear();

            reason = why;
            state = State.SignedOut;
            StateHasChanged();
        });
    }

    /// <summary>
    /// The lock state is read in BuildRenderTree, so any change needs a render. This may arrive
    /// from outside the renderer's context.
    /// </summary>
    private void OnLockChanged() => _ = InvokeAsync(StateHasChanged);

    public void Dispose()
    {
        Nav.LocationChanged -= OnLocationChanged;
        Auth.Changed -= OnAuthChanged;
        Lock.Changed -= OnLockChanged;
    }
}
