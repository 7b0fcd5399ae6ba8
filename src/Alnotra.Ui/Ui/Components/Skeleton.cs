using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components;

/// <summary>
/// Placeholder bars shown while a list fetches. <c>aria-busy</c> so assistive
/// technology can wait rather than announcing an empty page.
/// </summary>
public class Skeleton : ComponentBase
{
    [Parameter] public int Lines { get; set; } = 3;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "aria-busy", "true");
        builder.AddAttribute(2, "aria-label", "Loading");
        // A Lines value of zero or less gives the busy container with no bars.
        for (var i = 0; i < Lines; i++)
        {
            builder.OpenElement(3, "span");
            builder.AddAttribute(4, "class", "oui-skeleton");
            // This reads as 90 - ((i * 12) % 40). The remainder runs from 0 to 36, so widths stay
            // between 54% and 90%: 90, 78, 66, 54, then 82 for the fifth bar.
            builder.AddAttribute(5, "style", $"width:{90 - i * 12 % 40}%");
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
