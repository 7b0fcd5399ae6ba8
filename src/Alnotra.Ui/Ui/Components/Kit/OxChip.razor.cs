/*
 * Renders a tone-coloured pill. Without Href it is a span; with Href it is an anchor that also
 * gets a clickable class. Both forms share the same class string and the same inner icon-plus-text
 * fragment.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>
/// A small status / label pill. Give it an <see cref="Href"/> and it becomes a link
/// (e.g. "Recent" filter chips). Otherwise it's display-only.
/// </summary>
public class OxChip : ComponentBase
{
    [Parameter]
    public string? Text { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public OxTone Tone { get; set; }

    [Parameter]
    public string? Icon { get; set; }

    [Parameter]
    public bool Small { get; set; }

    /// <summary>Muted tint + tone text instead of a solid fill.</summary>
    [Parameter]
    public bool Outline { get; set; }

    [Parameter]
    public bool Selected { get; set; }

    /// <summary>When set the chip renders as an anchor (filter chips).</summary>
    [Parameter]
    public string? Href { get; set; }

    [Parameter]
    public string? Tooltip { get; set; }

    [Parameter]
    public string? CssClass { get; set; }

    /// <summary>
    /// Unset flags leave empty slots between spaces, and Trim only strips the ends. With Small and
    /// Outline off, Selected on and CssClass null, the result is the base class, the tone class,
    /// three spaces and "selected", which the browser still reads as three classes.
    /// </summary>
    private string Css => $"oxc {KitCss.Tone(Tone)} {(Small ? "small" : "")} {(Outline ? "outline" : "")} {(Selected ? "selected" : "")} {CssClass}".Trim();

    /// <summary>
    /// Sequence numbers 9 to 15 stay clear of the 0 to 8 used by BuildRenderTree, so this fragment
    /// can be reused by both of its branches.
    /// </summary>
    private RenderFragment Inner => builder =>
    {
        if (Icon is not null)
        {
            builder.OpenComponent<Icon>(9);
            builder.AddComponentParameter(10, "Name", Icon);
            // The icon shrinks from 15 to 13 in the small variant.
            builder.AddComponentParameter(11, "Size", Small ? 13 : 15);
            builder.CloseComponent();
        }
        builder.OpenElement(12, "span");
        builder.AddAttribute(13, "class", "oxc-text");
        builder.AddContent(14, Text);
        builder.AddContent(15, ChildContent);
        builder.CloseElement();
    };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Only null selects the display-only span; an empty string still produces an anchor.
        if (Href is not null)
        {
            builder.OpenElement(0, "a");
            builder.AddAttribute(1, "href", Href);
            builder.AddAttribute(2, "class", Css + " clickable");
            // A null Tooltip omits the title attribute.
            builder.AddAttribute(3, "title", Tooltip);
            builder.AddContent(4, Inner);
            builder.CloseElement();
            return;
        }
        builder.OpenElement(5, "span");
        builder.AddAttribute(6, "class", Css);
        builder.AddAttribute(7, "title", Tooltip);
        builder.AddContent(8, Inner);
        builder.CloseElement();
    }
}
