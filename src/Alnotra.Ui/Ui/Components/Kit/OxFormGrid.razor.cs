using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>
/// A responsive two-column layout for stacked <see cref="OxTextBox"/>/<see cref="OxSelect"/> fields
/// (each of which carries its own <c>Span</c> to mark a full-width row) — the kit's answer to
/// <c>&lt;div class="grid-2"&gt;</c>. Columns appear when the container is <em>wider</em>
/// (≥ <see cref="MinWidth"/>) and stack in a narrow card, so a form works in any column at any width.
/// </summary>
public class OxFormGrid : ComponentBase
{
    /// <summary>A child <see cref="OxTextBox"/> / <see cref="OxSelect"/>, each with its own <c>Span</c>.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>The narrowest container width (px) at which the 2 columns appear.</summary>
    [Parameter] public int? MinWidth { get; set; }

    /// <summary>Extra classes.</summary>
    [Parameter] public string? CssClass { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenElement(0, "div");
        b.AddAttribute(1, "class", "ox-form-grid " + CssClass);
        // MinWidth 480 gives style "--fg-min:480px". When MinWidth is null the value is null, and
        // Blazor omits the style attribute.
        b.AddAttribute(2, "style", MinWidth is { } w ? $"--fg-min:{w}px" : null);
        b.AddContent(3, ChildContent);
        b.CloseElement();
    }
}
