using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Alnotra.Ui.Components;

namespace Alnotra.Ops.Ui.Shell;

/// <summary>
/// The 44px icon well above a page heading: a brand tile holding a kit icon, lock by default;
/// aria-hidden.
/// </summary>
public class CardIcon : ComponentBase
{
    /// <summary>The kit icon name ("lock", "msg", "sparkle").</summary>
    [Parameter] public string Name { get; set; } = "lock";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", "card-icon");
        builder.AddAttribute(2, "aria-hidden", "true");
        // Inline sizing makes a 44px square with 12px corners around a 22px icon. Colours come
        // from the --brand and --brand-soft custom properties, so they follow the theme.
        builder.AddAttribute(3, "style", "display:inline-grid;place-items:center;width:44px;height:44px;border-radius:12px;background:var(--brand-soft);color:var(--brand);margin-bottom:12px");
        builder.OpenComponent<Icon>(4);
        // The "lock" default applies only when the parent leaves Name unset. An explicit value is
        // passed as given.
        builder.AddComponentParameter(5, "Name", Name);
        builder.AddComponentParameter(6, "Size", 22);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
