using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components;

/// <summary>The Alnotra wordmark, in whichever of its two colourways the page needs.</summary>
/// <remarks>
/// Renders both colourways -- the light one and the reverse one -- and leans on CSS rather than C# to
/// decide which one is visible, so a page stays readable in dark mode without the component needing to
/// know whether the shell is in dark mode or not.
/// </remarks>
public class BrandLogo : ComponentBase
{
    /// <summary>Height in pixels, applied to both images and exposed to CSS as <c>--h</c>.</summary>
    [Parameter]
    public int Height { get; set; } = 40;

    /// <summary>Alt text. Defaults to the product name, not "Alnotra Services logo".</summary>
    [Parameter]
    public string Alt { get; set; } = "Alnotra Services";

    /// <summary>Extra classes for the wrapper.</summary>
    [Parameter]
    public string? CssClass { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        // A null CssClass concatenates as empty, leaving just "oui-brandlogo " with a trailing
        // space.
        builder.AddAttribute(1, "class", "oui-brandlogo " + CssClass);
        // For Height 40 this writes "--h:40px". CheckoutShell passes 22, giving "--h:22px".
        builder.AddAttribute(2, "style", $"--h:{Height}px");

        builder.OpenElement(3, "img");
        builder.AddAttribute(4, "class", "on-light");
        // The "_content/Alnotra.Ui/" prefix is the static web asset path for this library's
        // assembly, so renaming the assembly breaks both image sources.
        builder.AddAttribute(5, "src", "_content/Alnotra.Ui/brand/alnotra-logo.svg");
        builder.AddAttribute(6, "alt", Alt);
        builder.AddAttribute(7, "height", Height);
        builder.CloseElement();

        // Both images are always emitted with the same alt. Only the on-light and on-dark classes,
        // through CSS, decide which one shows.
        builder.OpenElement(8, "img");
        builder.AddAttribute(9, "class", "on-dark");
        builder.AddAttribute(10, "src", "_content/Alnotra.Ui/brand/alnotra-logo-reverse.svg");
        builder.AddAttribute(11, "alt", Alt);
        builder.AddAttribute(12, "height", Height);
        builder.CloseElement();

        builder.CloseElement();
    }
}
