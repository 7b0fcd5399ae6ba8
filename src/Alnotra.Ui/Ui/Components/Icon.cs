using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components;

/// <summary>
/// A kit icon by name ("lock", "check-circle", "chevron-down"), in a square of <see cref="Size"/>
/// pixels; aria-hidden, because the text beside it carries the meaning.
/// </summary>
/// <remarks>
/// The glyph is drawn by the stylesheet from <c>data-icon</c>; the component only reserves its
/// square, so a missing glyph never moves the layout.
/// </remarks>
public class Icon : ComponentBase
{
    /// <summary>The icon's name.</summary>
    [Parameter, EditorRequired] public string Name { get; set; } = "dot";

    /// <summary>Width and height in pixels.</summary>
    [Parameter] public int Size { get; set; } = 18;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", "oui-icon");
        builder.AddAttribute(2, "data-icon", Name);
        builder.AddAttribute(3, "style", $"width:{Size}px;height:{Size}px");
        builder.AddAttribute(4, "aria-hidden", "true");
        builder.CloseElement();
    }
}
