using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Alnotra.Ops.Client;
using Alnotra.Ops.Ui.Services;

namespace Alnotra.Ui.Components;

/// <summary>
/// The Alnotra application shell. The sidebar carries the brand, the app name, the sidebar
/// navigation and a foot note; the main header carries the topbar with the menu button,
/// brand mark, app title, search, server pill, connection indicator, refresh button,
/// page-specific top actions, theme toggle and the signed-in member.
/// </summary>
/// <remarks>
/// <para>The menu button opens the sidebar as a drawer; a tap on the scrim or a navigation
/// closes it again.</para>
/// <para>The page body sits inside an error boundary: a failed screen shows a problem panel
/// that can be retried, and navigating elsewhere recovers it.</para>
/// <para>The app name and version in the side foot come from <see cref="OpsAppOptions"/> and
/// the app platform, unless a <c>SideFoot</c> is given.</para>
/// <code>&lt;AppShell AppName="Alnotra Customers" SearchAction="/quotes" SearchPlaceholder="Search quotes, websites, organisations…"
///                  Nav="NavMenu"&gt;&lt;Body/&gt;&lt;/AppShell&gt;</code>
/// </remarks>
public class AppShell : ComponentBase, IDisposable
{
    [Inject] private OpsAppOptions AppOptions { get; set; } = null!;
    [Inject] private IAppPlatform Platform { get; set; } = null!;
    [Inject] private OpsServer Server { get; set; } = null!;
    [Inject] private OpsGatewayClient Gateway { get; set; } = null!;
    [Inject] private NavigationManager Navigation { get; set; } = null!;

    /// <summary>Cascaded state for the whole shell. Absent in demos that render the shell by hand.</summary>
    [CascadingParameter] private Alnotra.Ops.Ui.Shell.OpsRoot? Root { get; set; }

    /// <summary>The app's name; every app sets its own.</summary>
    [Parameter, EditorRequired] public string AppName { get; set; } = "";

    /// <summary>Shown under the app name in the sidebar (e.g. "Administration"). Optional.</summary>
    [Parameter] public string? Tagline { get; set; }

    /// <summary>The mark shown when the brand does not draw it (Windows). Default "O".</summary>
    [Parameter] public string Mark { get; set; } = "O";

    [Parameter] public string HomeHref { get; set; } = "/";

    /// <summary>
    /// Where the topbar search submits to. Omit it to hide the search — not every app has one.
    /// </summary>
    [Parameter] public string? SearchAction { get; set; }

    [Parameter] public string SearchPlaceholder { get; set; } = "Search";
    [Parameter] public string? UserName { get; set; }
    [Parameter] public string? UserRole { get; set; }

    /// <summary>The account menu's links, such as signing out.</summary>
    [Parameter] public RenderFragment? UserMenu { get; set; }

    /// <summary>Buttons shown in the page header, after the refresh button and before the theme toggle.</summary>
    [Parameter] public RenderFragment? TopActions { get; set; }

    [Parameter] public RenderFragment? Nav { get; set; }
    [Parameter] public RenderFragment? SideFoot { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>True when the app runs on Windows; the sidebar then leaves out its brand link.</summary>
    private bool BrandedTitleBar => string.Equals(Platform.Platform, "Windows", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Drawer state. While true the root gets the "nav-toggled" class and the scrim is rendered. It
    /// is cleared by a scrim tap and by every navigation.
    /// </summary>
    private bool navOpen;
    /// <summary>
    /// Filled by the reference capture when the boundary first renders, so it is null before that;
    /// hence the null-conditional calls in Refresh and OnLocationChanged.
    /// </summary>
    private ErrorBoundary? boundary;

    protected override void OnInitialized()
    {
        // Each subscription here has a matching removal in Dispose. Without it, the navigation
        // manager and gateway client would keep calling into a disposed shell. Keep the two lists
        // in step.
        Navigation.LocationChanged += OnLocationChanged;
        // The refresh button's spin and the connection indicator follow the gateway client,
        // so the shell renders again whenever it reports a change.
        Gateway.BusyChanged += OnGatewayChanged;
        Gateway.ReachabilityChanged += OnGatewayChanged;
    }

    /// <summary>
    /// Called through an EventCallback created with this component as receiver, so Blazor renders
    /// the shell afterwards and no StateHasChanged is needed here. The same holds for CloseNav and
    /// Refresh.
    /// </summary>
    private void ToggleNav()
    {
        navOpen = !navOpen;
    }

    private void CloseNav()
    {
        navOpen = false;
    }

    /// <summary>
    /// Retry this screen if it errored, and ask the cascading root, when there is one, to
    /// reload the screen.
    /// </summary>
    private void Refresh()
    {
        // Recover first so the boundary shows the child content again, then let the root reload
        // it. Recover does nothing when the boundary holds no error. In hand-rendered demos Root
        // is null and only the boundary is reset.
        boundary?.Recover();
        Root?.RefreshScreen();
    }

    private void OnLocationChanged(object? sender, LocationChangedEventArgs e)
    {
        // Closes the drawer after a tap on a sidebar link, on narrow screens as well as wide ones.
        navOpen = false;
        // Going somewhere new gets a healthy page again, even if the last one failed.
        boundary?.Recover();
        // LocationChanged is not raised through an EventCallback, so the render must be requested
        // explicitly. InvokeAsync puts it on the renderer's context, and the returned task is
        // discarded.
        _ = InvokeAsync(StateHasChanged);
    }

    private void OnGatewayChanged()
    {
        // Same as above: gateway events carry no renderer context, so the render goes through
        // InvokeAsync.
        _ = InvokeAsync(StateHasChanged);
    }

    private static string Initials(string name)
    {
        // Null, empty and all-space names give no parts and so "?". Removing empty entries
        // guarantees every part has at least one character for [..1]. Only the first and last
        // words count: "ann b cole" gives "AC", "admin" gives "A".
        var parts = (name ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
        return parts.Length switch
        {
            0 => "?",
            1 => parts[0][..1].ToUpperInvariant(),
            _ => (parts[0][..1] + parts[^1][..1]).ToUpperInvariant()
        };
    }

    /// <summary>
    /// The sequence numbers are fixed literals that Blazor's diff uses to match frames between
    /// renders. Give each new frame its own constant number rather than computing or reusing one,
    /// even across branches.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        // When closed this concatenates null and yields "op-app " with a trailing space.
        __builder.AddAttribute(1, "class", "op-app " + (navOpen ? "nav-toggled" : null));
        __builder.OpenElement(2, "aside");
        __builder.AddAttribute(3, "class", "op-sidebar");
        __builder.AddAttribute(4, "id", "oui-side");
        __builder.AddAttribute(5, "aria-label", "Main");
        // On Windows the shell leaves out the brand link; the Mark parameter describes that case.
        if (!(this.BrandedTitleBar))
        {
            __builder.OpenElement(6, "a");
            __builder.AddAttribute(7, "class", "op-brand");
            __builder.AddAttribute(8, "href", this.HomeHref);
            __builder.AddMarkupContent(9, "<img src=\"_content/Alnotra.Ui/brand/alnotra-logo-reverse.svg\" alt=\"Alnotra Services\">");
            __builder.CloseElement();
        }

        __builder.OpenElement(10, "div");
        __builder.AddAttribute(11, "class", "op-side-name");
        __builder.OpenElement(12, "strong");
        __builder.AddContent(13, this.AppName);
        __builder.CloseElement();
        if (this.Tagline is not null)
        {
            __builder.OpenElement(14, "span");
            __builder.AddContent(15, this.Tagline);
            __builder.CloseElement();
        }

        __builder.CloseElement();
        __builder.AddMarkupContent(16, "\n        ");
        __builder.OpenElement(17, "nav");
        __builder.AddAttribute(18, "class", "op-nav");
        __builder.AddAttribute(19, "aria-label", "Main");
        __builder.AddContent(20, this.Nav);
        __builder.CloseElement();
        __builder.AddMarkupContent(21, "\n        ");
        __builder.OpenElement(22, "div");
        __builder.AddAttribute(23, "class", "op-side-foot");
        // A given SideFoot replaces the whole default note, app name and platform version
        // included.
        if (this.SideFoot is not null)
        {
            __builder.AddContent(24, this.SideFoot);
        }
        else
        {
            __builder.OpenElement(25, "span");
            __builder.AddAttribute(26, "class", "op-side-note");
            __builder.OpenElement(27, "strong");
            __builder.AddContent(28, this.AppOptions.AppName);
            __builder.CloseElement();
            __builder.AddContent(29, this.Platform.Platform);
            __builder.AddMarkupContent(30, " · ");
            __builder.AddContent(31, this.Platform.Version);
            __builder.CloseElement();
        }

        __builder.CloseElement();
        __builder.CloseElement();
        // The scrim exists only while the drawer is open, so it cannot catch clicks otherwise.
        if (navOpen)
        {
            __builder.OpenElement(32, "div");
            __builder.AddAttribute(33, "class", "op-scrim");
            __builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseNav));
            __builder.AddAttribute(35, "aria-hidden", "true");
            __builder.CloseElement();
        }

        __builder.OpenElement(36, "div");
        __builder.AddAttribute(37, "class", "op-work");
        __builder.OpenElement(38, "header");
        __builder.AddAttribute(39, "class", "op-topbar");
        __builder.OpenElement(40, "button");
        __builder.AddAttribute(41, "type", "button");
        __builder.AddAttribute(42, "class", "op-nav-button");
        // Must match the aside's id "oui-side" above; rename both together.
        __builder.AddAttribute(43, "aria-controls", "oui-side");
        __builder.AddAttribute(44, "aria-expanded", navOpen ? "true" : "false");
        __builder.AddAttribute(45, "title", "Menu");
        __builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleNav));
        __builder.AddMarkupContent(47, "<span class=\"op-bars\" aria-hidden=\"true\"></span>");
        __builder.AddMarkupContent(48, "<span class=\"op-nav-button-text\">Menu</span>");
        __builder.CloseElement();
        __builder.AddMarkupContent(49, "\n            <img class=\"op-topbar-mark\" src=\"_content/Alnotra.Ui/brand/alnotra-mark.svg\" alt aria-hidden=\"true\">\n            ");
        __builder.OpenElement(50, "span");
        __builder.AddAttribute(51, "class", "op-topbar-title");
        __builder.AddContent(52, this.AppName);
        __builder.CloseElement();
        // Omitted when an app has no search box.
        if (this.SearchAction is not null)
        {
            // A plain GET form: submitting "acme" with SearchAction "/quotes" goes to
            // "/quotes?q=acme", because the input is named "q".
            __builder.OpenElement(53, "form");
            __builder.AddAttribute(54, "class", "op-search oui-search");
            __builder.AddAttribute(55, "role", "search");
            __builder.AddAttribute(56, "method", "get");
            __builder.AddAttribute(57, "action", this.SearchAction);
            // The label's for must match the input id "oui-search-q".
            __builder.AddMarkupContent(58, "<label class=\"oui-sr\" for=\"oui-search-q\">Search</label>\n                    ");
            __builder.OpenComponent<Icon>(59);
            __builder.AddComponentParameter(60, "Name", "search");
            __builder.AddComponentParameter(61, "Size", 16);
            __builder.CloseComponent();
            __builder.AddMarkupContent(62, "\n                    ");
            __builder.OpenElement(63, "input");
            __builder.AddAttribute(64, "id", "oui-search-q");
            __builder.AddAttribute(65, "type", "search");
            __builder.AddAttribute(66, "name", "q");
            __builder.AddAttribute(67, "placeholder", this.SearchPlaceholder);
            __builder.AddAttribute(68, "autocomplete", "off");
            __builder.CloseElement();
            __builder.CloseElement();
        }

        // The spacer pushes the rest of the toolbar to the right.
        __builder.AddMarkupContent(69, "<span class=\"op-spacer\"></span>");
        // In development the pill says which server this app uses.
        if (Server.IsDevelopment)
        {
            // The title holds the public base address of the current server; the text holds its
            // name.
            __builder.OpenElement(70, "span");
            __builder.AddAttribute(71, "class", "op-server-pill");
            __builder.AddAttribute(72, "title", Server.Current.BaseFor(OpsSide.Public));
            __builder.AddContent(73, Server.Current.Name);
            __builder.CloseElement();
        }

        __builder.OpenElement(74, "span");
        // Reads IsReachable on every render. The ReachabilityChanged subscription is what brings
        // this up to date.
        __builder.AddAttribute(75, "class", "op-conn " + (Gateway.IsReachable ? "on" : "off"));
        __builder.AddAttribute(76, "role", "status");
        __builder.AddAttribute(77, "title", Gateway.IsReachable ? "Connected to Alnotra" : "Cannot reach the Alnotra server. Check the internet connection, then refresh.");
        __builder.AddMarkupContent(78, "<span class=\"op-conn-dot\" aria-hidden=\"true\"></span>");
        __builder.OpenElement(79, "span");
        __builder.AddAttribute(80, "class", "op-conn-text");
        __builder.AddContent(81, Gateway.IsReachable ? "Online" : "Offline");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(82, "\n            ");
        __builder.OpenElement(83, "button");
        __builder.AddAttribute(84, "type", "button");
        // Spins while IsBusy and follows BusyChanged. When idle the class ends with a trailing
        // space.
        __builder.AddAttribute(85, "class", "op-reconnect " + (Gateway.IsBusy ? "spinning" : null));
        __builder.AddAttribute(86, "title", "Refresh this screen");
        __builder.AddAttribute(87, "aria-label", "Refresh this screen");
        __builder.AddAttribute(88, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Refresh));
        __builder.OpenComponent<Icon>(89);
        __builder.AddComponentParameter(90, "Name", "refresh");
        __builder.AddComponentParameter(91, "Size", 16);
        __builder.CloseComponent();
        __builder.OpenElement(92, "span");
        __builder.AddAttribute(93, "class", "op-reconnect-text");
        // Only the wording changes when offline: Reconnect runs the same Refresh as Refresh.
        __builder.AddContent(94, Gateway.IsReachable ? "Refresh" : "Reconnect");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(95, "\n            ");
        __builder.AddContent(96, this.TopActions);
        __builder.AddMarkupContent(97, "\n            ");
        __builder.OpenElement(98, "button");
        __builder.AddAttribute(99, "type", "button");
        __builder.AddAttribute(100, "class", "op-icon-btn oui-theme");
        // Adding the attribute with no value renders it bare. The button has no Blazor handler;
        // data-oui-theme is its only hook.
        __builder.AddAttribute(101, "data-oui-theme");
        __builder.AddAttribute(102, "aria-label", "Switch between light and dark");
        __builder.AddAttribute(103, "title", "Light / dark");
        __builder.OpenElement(104, "span");
        // Both glyphs are always rendered; the when-light and when-dark classes are what tell them
        // apart.
        __builder.AddAttribute(105, "class", "when-light");
        __builder.OpenComponent<Icon>(106);
        __builder.AddComponentParameter(107, "Name", "moon");
        __builder.AddComponentParameter(108, "Size", 17);
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.OpenElement(109, "span");
        __builder.AddAttribute(110, "class", "when-dark");
        __builder.OpenComponent<Icon>(111);
        __builder.AddComponentParameter(112, "Name", "sun");
        __builder.AddComponentParameter(113, "Size", 17);
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
        // Avatar and name appear only with a non-empty UserName; the role also needs a non-empty
        // UserRole.
        if (!String.IsNullOrEmpty(this.UserName))
        {
            __builder.OpenElement(114, "span");
            __builder.AddAttribute(115, "class", "op-avatar");
            __builder.AddAttribute(116, "aria-hidden", "true");
            __builder.AddContent(117, Initials(this.UserName));
            __builder.CloseElement();
            __builder.AddMarkupContent(118, "\n                ");
            __builder.OpenElement(119, "span");
            __builder.AddAttribute(120, "class", "op-who");
            __builder.OpenElement(121, "strong");
            __builder.AddContent(122, this.UserName);
            __builder.CloseElement();
            if (!String.IsNullOrEmpty(this.UserRole))
            {
                __builder.OpenElement(123, "small");
                __builder.AddContent(124, this.UserRole);
                __builder.CloseElement();
            }

            __builder.CloseElement();
        }

        // Rendered even when no user name is given.
        __builder.AddContent(125, this.UserMenu);
        __builder.AddMarkupContent(126, "\n            ");
        __builder.OpenElement(127, "span");
        __builder.AddAttribute(128, "class", "op-progress " + (Gateway.IsBusy ? "on" : null));
        __builder.AddAttribute(129, "aria-hidden", "true");
        __builder.AddMarkupContent(130, "<span></span>");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(131, "\n        ");
        __builder.OpenElement(132, "main");
        __builder.AddAttribute(133, "class", "op-main oui-main");
        __builder.AddAttribute(134, "id", "oui-main");
        // tabindex -1 lets script or an in-page link focus the main region without adding it to
        // the tab order.
        __builder.AddAttribute(135, "tabindex", "-1");
        __builder.OpenElement(136, "div");
        __builder.AddAttribute(137, "class", "op-content oui-content");
        // Only the page body is inside the boundary, so the sidebar, refresh button and search
        // stay usable when a screen fails.
        __builder.OpenComponent<ErrorBoundary>(138);
        __builder.AddAttribute(139, "ChildContent", (RenderFragment)((__builder2) =>
        {
            __builder2.AddContent(140, this.ChildContent);
        }));
        __builder.AddAttribute(141, "ErrorContent", (RenderFragment<Exception>)(error => (__builder2) =>
        {
            __builder2.OpenComponent<ScreenProblem>(142);
            __builder2.AddComponentParameter(143, "Error", error);
            // Retry shares Refresh with the topbar button, so both recover the boundary and reload
            // through the root.
            __builder2.AddComponentParameter(144, "OnRetry", EventCallback.Factory.Create(this, Refresh));
            __builder2.CloseComponent();
        }));
        __builder.AddComponentReferenceCapture(145, __value => this.boundary = (ErrorBoundary)__value);
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
    }

    /// <summary>
    /// Removes exactly the three handlers added in OnInitialized.
    /// </summary>
    public void Dispose()
    {
        Navigation.LocationChanged -= OnLocationChanged;
        Gateway.BusyChanged -= OnGatewayChanged;
        Gateway.ReachabilityChanged -= OnGatewayChanged;
    }
}
