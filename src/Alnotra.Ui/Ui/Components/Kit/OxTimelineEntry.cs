using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>
/// A feed / timeline entry. A row of the parent &lt;<see cref="OxTimeline"/>&gt;; renders an &lt;li&gt;. Tone acts on
/// the motif and the dot, Title is the &lt;code&gt;strong&lt;/code&gt; and children the body. The time goes on the right
/// as relative time.
/// </summary>
public class OxTimelineEntry : ComponentBase
{
    /// <summary>The entry's title.</summary>
    [Parameter] public string Title { get; set; } = string.Empty;

    /// <summary>When the event happened, rendered as relative time on the right.</summary>
    [Parameter] public DateTime? WhenUtc { get; set; }

    /// <summary>The kit icon name shown in the dot. Defaults to "dot".</summary>
    [Parameter] public string? Icon { get; set; }

    /// <summary>The colour token of the motif and the dot.</summary>
    [Parameter] public OxTone Tone { get; set; }

    /// <summary>The entry's body.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Sequence numbers are fixed literals, one per source position, so the Blazor diff can match
    /// frames across renders. Don't compute or reorder them.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "li");
        builder.AddAttribute(1, "class", KitCss.Tone(Tone));

        builder.OpenElement(2, "span");
        builder.AddAttribute(3, "class", "oxk-tl-dot");
        builder.AddAttribute(4, "aria-hidden", "true");
        builder.OpenComponent<Icon>(5);
        // Only a null Icon falls back to "dot". An empty string is passed through unchanged.
        builder.AddComponentParameter(6, "Name", Icon ?? "dot");
        builder.AddComponentParameter(7, "Size", 14);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "oxk-tl-body");

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "oxk-tl-head");
        builder.OpenElement(12, "strong");
        builder.AddContent(13, Title);
        builder.CloseElement();
        // With no time, the span is left out entirely, so the head holds only the title.
        if (WhenUtc.HasValue)
        {
            builder.OpenElement(14, "span");
            builder.AddAttribute(15, "class", "muted small");
            builder.OpenComponent<When>(16);
            builder.AddComponentParameter(17, "Utc", WhenUtc);
            builder.CloseComponent();
            builder.CloseElement();
        }
        builder.CloseElement();

        // Without child content there is no empty text block under the head.
        if (ChildContent != null)
        {
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "oxk-tl-text");
            builder.AddContent(20, ChildContent);
            builder.CloseElement();
        }

        // Closes oxk-tl-body and then the li. The closes must match the opens above one for one.
        builder.CloseElement();
        builder.CloseElement();
    }
}
