using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace Alnotra.Ui.Components;

/// <summary>
/// One entry in the sidebar navigation, carrying its own icon, label and destination.
/// Built on <c>NavLink</c> so the active entry is picked from the URL. A dot stands in for
/// the icon until one is chosen:
/// </summary>
/// <code>&lt;NavItem Href="/" Label="Home" /&gt;</code>
public class NavItem : ComponentBase, IDisposable
{
    [Parameter, EditorRequired] public string Href { get; set; } = "/";
    [Parameter, EditorRequired] public string Label { get; set; } = "";
    [Parameter] public string Icon { get; set; } = "dot";

    /// <summary>
    /// How many are waiting at this entry. Shown as a badge, and added to the count of the
    /// <see cref="NavGroup"/> the entry belongs to.
    /// </summary>
    [Parameter] public int? Count { get; set; }

    /// <summary>The group this entry belongs to, when it is inside a <see cref="NavGroup"/>.</summary>
    [CascadingParameter] private NavGroup? Group { get; set; }

    protected override void OnParametersSet()
    {
        // Registers again on every parameter set so a new Count reaches the group. A null Count
        // counts as 0.
        Group?.Set(this, Href, Count ?? 0);
    }

    /// <summary>
    /// Leaves the group so a removed entry no longer adds to its count or entry total.
    /// </summary>
    public void Dispose() => Group?.Remove(this);

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<NavLink>(0);
        __builder.AddComponentParameter(1, "href", Href);
        __builder.AddComponentParameter(2, "class", "op-nav-link");
        __builder.AddComponentParameter(3, "ActiveClass", "active");
        // Home needs an exact match; as a prefix "/" would mark it active on every page.
        __builder.AddComponentParameter(4, "Match", Href == "/" ? NavLinkMatch.All : NavLinkMatch.Prefix);
        __builder.AddComponentParameter(5, "title", Label);
        __builder.AddAttribute(6, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenComponent<Icon>(7);
            __builder2.AddComponentParameter(8, "Name", this.Icon);
            __builder2.AddComponentParameter(9, "Size", 16);
            __builder2.CloseComponent();
            __builder2.OpenElement(10, "span");
            __builder2.AddAttribute(11, "class", "label");
            __builder2.AddContent(12, Label);
            __builder2.CloseElement();

            // Null, zero and negative counts show no badge, just as the group adds nothing for
            // negatives.
            if (Count is { } work && work > 0)
            {
                __builder2.OpenElement(13, "span");
                __builder2.AddAttribute(14, "class", "op-nav-badge");
                __builder2.AddAttribute(15, "aria-label", $"{work} waiting");
                __builder2.AddContent(16, work > 99 ? "99+" : work.ToString(System.Globalization.CultureInfo.InvariantCulture));
                __builder2.CloseElement();
            }
        }));
        __builder.CloseComponent();
    }
}
