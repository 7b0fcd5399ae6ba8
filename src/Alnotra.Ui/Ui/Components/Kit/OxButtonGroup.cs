using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>
/// Related buttons joined edge-to-edge as one unit.
/// <c>Block</c> stretches it to full width; <c>Vertical</c> stacks the buttons.
/// </summary>
public class OxButtonGroup : ComponentBase
{
    /// <summary>The buttons.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }
    /// <summary>Accessible name for the grouped set.</summary>
    [Parameter] public string? Label { get; set; }
    /// <summary>Full-width.</summary>
    [Parameter] public bool Block { get; set; }
    /// <summary>Stack vertically instead of side by side. Composes with <see cref="Block"/>.</summary>
    [Parameter] public bool Vertical { get; set; }
    [Parameter] public string? CssClass { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // Block and Vertical add independent classes, so both can apply at once.
        builder.AddAttribute(1, "class", $"oxb-group {(Block ? "block" : "")} {(Vertical ? "vertical" : "")} {CssClass}");
        // role group lets assistive tech announce Label as the set's name. A null Label leaves the
        // group unnamed.
        builder.AddAttribute(2, "role", "group");
        builder.AddAttribute(3, "aria-label", Label);
        builder.AddContent(4, ChildContent);
        builder.CloseElement();
    }
}
