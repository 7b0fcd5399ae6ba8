using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace Alnotra.Ui.Components;

/// <summary>
/// A collapsible group in the sidebar navigation — a disclosure. It is
/// <c>&lt;details class="op-nav-fold" open&gt;</c>, so clicking its heading opens and closes it (and a screen
/// reader gets "expanded / collapsed"). A group is open when one of its entries is the
/// current page.
///
/// A group carries a count: the sum of its items' own. When nothing is waiting it shows how
/// many entries it holds instead. Each <see cref="NavItem"/> inside it registers itself
/// through the cascaded group:
/// </summary>
/// <code>&lt;NavGroup Title="Cases"&gt;</code>
public class NavGroup : ComponentBase, IDisposable
{
    [Inject] private NavigationManager Nav { get; set; } = null!;

    /// <summary>The group's own name, as a word. This is a label, not a glyph.</summary>
    [Parameter, EditorRequired] public string Title { get; set; } = "";

    /// <summary>
    /// The group's own glyph, for when the one picked from the title does not fit.
    /// Without it the glyph comes from <see cref="IconFor"/>.
    /// </summary>
    [Parameter] public string? Icon { get; set; }

    /// <summary>
    /// An explicit Icon always wins over the title lookup.
    /// </summary>
    private string GroupIcon => this.Icon ?? IconFor(Title);

    /// <summary>
    /// The glyph for a group, picked from its title; unknown titles get <c>layers</c>.
    /// </summary>
    public static string IconFor(string title) => title.ToLowerInvariant() switch
    {
        "customers" => "users",
        "operations" => "activity",
        "messaging" => "message",
        "cases" => "inbox",
        "content" => "file",
        "website" => "globe",
        "billing" => "invoice",
        "payments" => "card",
        "catalogue" => "package",
        "settings" => "settings",
        "partners" or "partner area" => "handshake",
        "reports" => "chart",
        "privacy" or "data & privacy" => "shield",
        "your business" => "store",
        "help" => "help",
        "audit" => "audit",
        _ => "layers",
    };

    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Keyed by the entry instance, so an entry updating itself overwrites its slot. Two entries
    /// with the same href both count.
    /// </summary>
    private readonly Dictionary<object, (string Href, int Count)> links = new();
    private bool open;
    private int waiting;

    // Several entries announcing themselves at once get a single render: the latest values are
    // always kept, and a render is scheduled only when none is pending yet.
    private bool pending;
    /// <summary>
    /// Entry count at the last render decision. It lets the group re-render when entries come or go
    /// even though open and waiting are unchanged.
    /// </summary>
    private int shownCount;

    protected override void OnInitialized()
    {
        Nav.LocationChanged += OnLocationChanged;
    }

    /// <summary>
    /// Called from every NavItem parameter set, so the group sees count changes as they happen.
    /// </summary>
    internal void Set(object item, string href, int count)
    {
        links[item] = (href, count);
        Recalculate();
    }

    internal void Remove(object item)
    {
        // Only a registered entry triggers a recalculation.
        if (links.Remove(item)) Recalculate();
    }

    private void Recalculate()
    {
        // Query and fragment are dropped and slashes trimmed: "cases/42?tab=1" becomes
        // "/cases/42", and the base address itself becomes "/".
        var path = "/" + Nav.ToBaseRelativePath(Nav.Uri).Split('?', '#')[0].Trim('/');
        // "/" is skipped, or every page would open the group holding Home. The prefix ends at a
        // segment: "/cases" matches "/cases/42" but not "/casesx".
        var active = links.Values.Any(l => l.Href != "/" && (
            string.Equals(path, l.Href, StringComparison.OrdinalIgnoreCase)
            || path.StartsWith(l.Href.TrimEnd('/') + "/", StringComparison.OrdinalIgnoreCase)));

        // Negative counts add nothing to the sum the sidebar shows.
        var total = links.Values.Sum(l => System.Math.Max(0, l.Count));

        // Nothing the group shows has changed: no render.
        if (active == open && total == waiting && links.Count == shownCount) return;
        (open, waiting, shownCount) = (active, total, links.Count);
        // The fields are already updated, so a render still queued will show these latest values.
        if (pending) return;
        pending = true;
        _ = InvokeAsync(() =>
        {
            // Cleared before rendering, so a Set arriving during the render schedules another one.
            pending = false;
            StateHasChanged();
        });
    }

    private void OnLocationChanged(object? sender, LocationChangedEventArgs e) => Recalculate();

    public void Dispose() => Nav.LocationChanged -= OnLocationChanged;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "details");
        __builder.AddAttribute(1, "class", "op-nav-fold");
        // Null leaves the attribute out; true renders a bare "open".
        __builder.AddAttribute(2, "open", open ? (object)true : null);
        __builder.OpenElement(3, "summary");
        __builder.OpenElement(4, "span");
        __builder.AddAttribute(5, "class", "op-nav-ico");
        __builder.OpenComponent<Icon>(6);
        __builder.AddComponentParameter(7, "Name", GroupIcon);
        __builder.AddComponentParameter(8, "Size", 17);
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.AddMarkupContent(9, "\n        ");
        __builder.OpenElement(10, "span");
        __builder.AddAttribute(11, "class", "op-nav-title");
        __builder.AddContent(12, Title);
        __builder.CloseElement();
        // The badge caps at "99+" (150 gives "99+") while its label keeps "150 waiting". With
        // nothing waiting the entry count shows instead, and an empty group shows neither.
        if (waiting > 0)
        {
            __builder.OpenElement(13, "span");
            __builder.AddAttribute(14, "class", "op-nav-badge");
            __builder.AddAttribute(15, "aria-label", $"{waiting} waiting");
            __builder.AddContent(16, waiting > 99 ? "99+" : waiting.ToString(System.Globalization.CultureInfo.InvariantCulture));
            __builder.CloseElement();
        }
        else if (links.Count > 0)
        {
            __builder.OpenElement(17, "span");
            __builder.AddAttribute(18, "class", "op-nav-roll");
            __builder.AddContent(19, links.Count);
            __builder.CloseElement();
        }

        __builder.OpenElement(20, "span");
        __builder.AddAttribute(21, "class", "op-nav-chev");
        __builder.OpenComponent<Icon>(22);
        __builder.AddComponentParameter(23, "Name", "chevron-down");
        __builder.AddComponentParameter(24, "Size", 13);
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(25, "\n    ");
        __builder.OpenElement(26, "div");
        __builder.AddAttribute(27, "class", "op-nav-links");
        __builder.OpenComponent<CascadingValue<NavGroup>>(28);
        __builder.AddComponentParameter(29, "Value", this);
        // The value is always this group, so IsFixed spares entries from tracking changes to it.
        __builder.AddComponentParameter(30, "IsFixed", true);
        __builder.AddComponentParameter(31, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.AddContent(32, ChildContent);
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
