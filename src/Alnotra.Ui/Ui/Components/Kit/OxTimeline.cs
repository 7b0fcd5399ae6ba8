/*
 * Renders events as an ordered list, one entry per item in Items, each with a tone class, a
 * decorative icon dot and a body. The body always shows the title and adds the timestamp, the
 * person and the text only when each is present, so a sparse item still shows as a title on the
 * rail. Any ChildContent is placed after the items.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>A vertical trail of events: when it happened, what it was, and by whom. For history that reads as a story rather than rows of changes.</summary>
public class OxTimeline : ComponentBase
{
    /// <summary>
    /// An empty list still renders the ol, with only ChildContent inside it.
    /// </summary>
    [Parameter] public IReadOnlyList<OxTimelineItem> Items { get; set; } = [];

    /// <summary>Optional content after the list, e.g. a load-more link.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// This is appended after the base class with a space; when it is null, the class just ends in
    /// a trailing space.
    /// </summary>
    [Parameter] public string? CssClass { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "ol");
        __builder.AddAttribute(1, "class", "oxk-timeline " + CssClass);
        foreach (var item in Items)
        {
            __builder.OpenElement(2, "li");
            __builder.AddAttribute(3, "class", KitCss.Tone(item.Tone));

            // The dot sits on the rail. It is decorative, so it is hidden from screen readers and the words carry the meaning.
            __builder.OpenElement(4, "span");
            __builder.AddAttribute(5, "class", "oxk-tl-dot");
            __builder.AddAttribute(6, "aria-hidden", "true");
            __builder.OpenComponent<Icon>(7);
            // Items without an Icon fall back to the "dot" icon, so every entry keeps a marker on
            // the rail.
            __builder.AddComponentParameter(8, "Name", item.Icon ?? "dot");
            __builder.AddComponentParameter(9, "Size", 14);
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(10, "\n            ");

            __builder.OpenElement(11, "div");
            __builder.AddAttribute(12, "class", "oxk-tl-body");
            __builder.OpenElement(13, "div");
            __builder.AddAttribute(14, "class", "oxk-tl-head");
            __builder.OpenElement(15, "strong");
            __builder.AddContent(16, item.Title);
            __builder.CloseElement();
            // A null WhenUtc drops the whole muted span, not just its content.
            if (item.WhenUtc != null)
            {
                __builder.OpenElement(17, "span");
                __builder.AddAttribute(18, "class", "muted small");
                __builder.OpenComponent<When>(19);
                __builder.AddComponentParameter(20, "Utc", item.WhenUtc);
                __builder.CloseComponent();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            // The same Who string feeds the avatar's Name and the visible text beside it.
            if (item.Who != null)
            {
                __builder.OpenElement(21, "div");
                __builder.AddAttribute(22, "class", "oxk-tl-who");
                __builder.OpenComponent<OxAvatar>(23);
                __builder.AddComponentParameter(24, "Name", item.Who);
                __builder.AddComponentParameter(25, "Size", 24);
                __builder.CloseComponent();
                __builder.AddContent(26, item.Who);
                __builder.CloseElement();
            }
            if (item.Text != null)
            {
                __builder.OpenElement(27, "p");
                __builder.AddAttribute(28, "class", "oxk-tl-text");
                __builder.AddContent(29, item.Text);
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
        }
        // This is added inside the ol, after the last li, not after the list.
        __builder.AddContent(30, ChildContent);
        __builder.CloseElement();
    }

}
