using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>
/// An auto-fill card grid of <see cref="OxCard"/> children.
/// </summary>
public class OxCards : ComponentBase
{
    /// <summary>OxCard children.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }
    /// <summary>Minimum column width in px (<c>auto-fill</c>); when unset the stylesheet's default applies.</summary>
    [Parameter] public int? MinWidth { get; set; }
    [Parameter] public string? CssClass { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", $"ox-cards {CssClass}");
        // A null MinWidth omits the style so the stylesheet default applies. min(100%, N px) stops
        // a column from overflowing a container narrower than N. For example, MinWidth 280 gives
        // minmax(min(100%,280px),1fr).
        builder.AddAttribute(2, "style", MinWidth is null ? null : $"grid-template-columns:repeat(auto-fill,minmax(min(100%,{MinWidth}px),1fr))");
        builder.AddContent(3, ChildContent);
        builder.CloseElement();
    }
}
