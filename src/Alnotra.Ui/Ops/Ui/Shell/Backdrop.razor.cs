using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ops.Ui.Shell;

/// <summary>
/// The animated backdrop behind the auth and lock pages: dot grid, three brand glows and
/// twelve sparks; aria-hidden.
/// </summary>
public class Backdrop : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "op-backdrop");
        builder.AddAttribute(2, "aria-hidden", "true");
        // The three glows and the grid are static, so they go out as one markup block.
        builder.AddMarkupContent(3, "<span class=\"op-glow g1\"></span><span class=\"op-glow g2\"></span><span class=\"op-glow g3\"></span>\n    <span class=\"op-grid\"></span>");
        // Sparks get classes s1 through s12. Every pass reuses sequence numbers 4 and 5, and the
        // count is fixed, so the diff matches them by position without keys.
        for (var spark = 1; spark <= 12; spark++)
        {
            builder.OpenElement(4, "span");
            builder.AddAttribute(5, "class", "op-spark s" + spark);
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
