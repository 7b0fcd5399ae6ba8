using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Alnotra.Ui.Components.Kit;

/// <summary>Section switching, plainly: the address is the state, so a tab is a normal link.</summary>
public class OxTabs : ComponentBase
{
    /// <summary>The sections, in order.</summary>
    [Parameter, EditorRequired] public IReadOnlyList<OxTab> Items { get; set; } = [];

    /// <summary>The key of the current section.</summary>
    [Parameter] public string? Current { get; set; }

    /// <summary>Render the tabs in the pill style.</summary>
    [Parameter] public bool Pills { get; set; }

    /// <summary>Whatever sits at the right of the bar (a search, a button).</summary>
    [Parameter] public RenderFragment? Trail { get; set; }

    /// <summary>Optional extra classes, appended to the bar's own.</summary>
    [Parameter] public string? CssClass { get; set; }

    /// <summary>The accessible name for the tab list. Keep it specific, for example "Environment sections".</summary>
    [Parameter] public string Label { get; set; } = "Sections";

    /// <summary>The content of one tab: icon, label, count badge.</summary>
    private static RenderFragment TabInner(OxTab t) => __builder =>
        {
            if (t.Icon != null)
            {
                __builder.OpenComponent<Icon>(21);
                __builder.AddComponentParameter(22, "Name", t.Icon);
                __builder.AddComponentParameter(23, "Size", 17);
                __builder.CloseComponent();
            }
            __builder.OpenElement(24, "span");
            __builder.AddContent(25, t.Text);
            __builder.CloseElement();
            // A Count of zero still shows a badge; only null hides it. A CountTone left at its
            // default adds no tone class.
            if (t.Count != null)
            {
                __builder.OpenElement(26, "span");
                __builder.AddAttribute(27, "class", "oxk-tab-count " + (t.CountTone == default ? "" : KitCss.Tone(t.CountTone)));
                __builder.AddContent(28, Formats.Count(t.Count.Value));
                __builder.CloseElement();
            }
        };

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "nav");
        __builder.AddAttribute(1, "class", "oxk-tabs " + (Pills ? "pills" : "") + " " + CssClass);
        __builder.AddAttribute(2, "aria-label", Label);
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "oxk-tabs-row");
        foreach (var t in Items)
        {
            // Keys match ignoring case, so "Logs" and "logs" name the same section. string.Equals
            // also treats two nulls as equal.
            var active = string.Equals(t.Key, Current, StringComparison.OrdinalIgnoreCase);
            // A disabled tab is a span with no href, so it cannot be followed. It uses
            // aria-disabled because a span has no disabled attribute. It never gets aria-current,
            // even when its key equals Current.
            if (t.Disabled)
            {
                __builder.OpenElement(5, "span");
                __builder.AddAttribute(6, "class", "oxk-tab disabled");
                __builder.AddAttribute(7, "aria-disabled", "true");
                // The note appears twice, as the hover title and as visible text under the tab. A
                // null note drops the title attribute and the small element.
                __builder.AddAttribute(8, "title", t.Note);
                __builder.AddContent(9, TabInner(t));
                if (t.Note != null)
                {
                    __builder.OpenElement(10, "small");
                    __builder.AddAttribute(11, "class", "muted");
                    __builder.AddContent(12, t.Note);
                    __builder.CloseElement();
                }
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(13, "a");
                __builder.AddAttribute(14, "class", "oxk-tab " + (active ? "active" : ""));
                __builder.AddAttribute(15, "href", t.Href);
                // Only the active link carries aria-current="page". A null value omits the
                // attribute on every other link.
                __builder.AddAttribute(16, "aria-current", active ? "page" : null);
                __builder.AddContent(17, TabInner(t));
                __builder.CloseElement();
            }
        }
        __builder.CloseElement();
        // The trail is a sibling of the tab row inside the nav, not part of the row.
        if (Trail != null)
        {
            __builder.OpenElement(18, "div");
            __builder.AddAttribute(19, "class", "oxk-tabs-trail");
            __builder.AddContent(20, Trail);
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }
}
