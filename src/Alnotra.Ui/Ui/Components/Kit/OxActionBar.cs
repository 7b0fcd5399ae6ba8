using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>
/// The bottom bar of a page — a run summary on the left, buttons on the right.
/// <see cref="Sticky"/> keeps it pinned through CSS.
/// </summary>
public class OxActionBar : ComponentBase
{
    /// <summary>Summary text on the left — e.g. "2 records selected".</summary>
    [Parameter] public string? Summary { get; set; }
    /// <summary>Structured summary content when the text needs more than a sentence.</summary>
    [Parameter] public RenderFragment? SummaryContent { get; set; }
    /// <summary>Right side — the action buttons.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }
    /// <summary>Stick to the bottom (default) so the actions stay reachable mid-scroll. `false` keeps the bar in the flow.</summary>
    [Parameter] public bool Sticky { get; set; } = true;
    [Parameter] public string? CssClass { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // Empty parts leave extra spaces in the class list, which the browser ignores.
        builder.AddAttribute(1, "class", $"oxk-actionbar {(Sticky ? "sticky" : "")} {CssClass}");
        // When both are set, the plain text renders first and the structured content after it, in
        // the same element.
        if (Summary is not null || SummaryContent is not null)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "oxk-actionbar-summary");
            builder.AddContent(4, Summary);
            builder.AddContent(5, SummaryContent);
            builder.CloseElement();
        }
        // The buttons container is always rendered, even without ChildContent, so the bar keeps
        // the same structure.
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "oxk-actionbar-buttons");
        builder.AddContent(8, ChildContent);
        builder.CloseElement();
        builder.CloseElement();
    }
}
