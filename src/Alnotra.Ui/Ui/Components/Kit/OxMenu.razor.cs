using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Alnotra.Controls;

namespace Alnotra.Ui.Components.Kit;

/// <summary>
/// A button that opens a panel of <see cref="OxMenuItem"/> (links, actions, small
/// forms) plus optional <see cref="OxMenuSeparator"/>, built on a <c>&lt;details&gt;</c> element
/// whose <c>&lt;summary&gt;</c> is the trigger.
/// </summary>
public class OxMenu : ComponentBase
{
    /// <summary>The trigger button's label (omit for an icon-only overflow trigger).</summary>
    [Parameter] public string? Text { get; set; }

    /// <summary>An optional leading icon (e.g. "dots", "gear").</summary>
    [Parameter] public string? Icon { get; set; }

    /// <summary>
    /// Icon-only means an icon and no text. Text alone, or both together, gets the normal trigger
    /// with a caret.
    /// </summary>
    private bool IconOnly => Icon is not null && Text is null;

    /// <summary>Hover/focus hint on the trigger (a CSS tooltip). For an icon-only trigger it is also the accessible label.</summary>
    [Parameter] public string? Tooltip { get; set; }

    /// <summary>The trigger's look (secondary/quiet are the common ones).</summary>
    [Parameter] public ButtonVariant Variant { get; set; } = ButtonVariant.Secondary;

    /// <summary>The trigger's size.</summary>
    [Parameter] public ButtonSize Size { get; set; } = ButtonSize.Medium;

    /// <summary>Open the panel from the trigger's right edge (default) rather than its left.</summary>
    [Parameter] public bool AlignRight { get; set; } = true;

    /// <summary>An optional heading inside the panel.</summary>
    [Parameter] public RenderFragment? Header { get; set; }

    /// <summary>The panel content — <see cref="OxMenuItem"/> / <see cref="OxMenuSeparator"/>.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>Extra classes on the outer <c>&lt;details&gt;</c> (e.g. layout overrides).</summary>
    [Parameter] public string? CssClass { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        // The native details/summary pair toggles the panel open and closed without script.
        b.OpenElement(0, "details");
        // A null CssClass, or AlignRight false, leaves extra spaces in the class list, which
        // browsers ignore.
        b.AddAttribute(1, "class", "ox-menu " + (AlignRight ? "right" : "") + " " + CssClass);

        b.OpenElement(2, "summary");
        b.AddAttribute(3, "class", KitCss.Button(Variant, Size, false, IconOnly, false));
        // Only an icon-only trigger needs an aria-label, since otherwise the visible text names
        // it. With no Tooltip it stays unlabelled.
        b.AddAttribute(4, "aria-label", IconOnly ? Tooltip : null);
        b.AddAttribute(5, "data-tip", Tooltip);
        if (Icon is not null)
        {
            b.OpenComponent<Icon>(6);
            b.AddComponentParameter(7, "Name", Icon);
            b.AddComponentParameter(8, "Size", KitCss.IconSize(Size));
            b.CloseComponent();
        }
        if (Text is not null)
        {
            b.OpenElement(9, "span");
            b.AddAttribute(10, "class", "oxb-text");
            b.AddContent(11, Text);
            b.CloseElement();
        }
        // The caret appears on every trigger that is not icon-only, including one with neither
        // Icon nor Text.
        if (!IconOnly)
        {
            b.OpenElement(12, "span");
            b.AddAttribute(13, "class", "oxb-caret");
            b.AddAttribute(14, "aria-hidden", "true");
            b.OpenComponent<Icon>(15);
            b.AddComponentParameter(16, "Name", "chevron-down");
            b.AddComponentParameter(17, "Size", 16);
            b.CloseComponent();
            b.CloseElement();
        }
        b.CloseElement(); // summary

        b.AddMarkupContent(18, "\n    ");
        b.OpenElement(19, "div");
        b.AddAttribute(20, "class", "oxm");
        // Header and ChildContent both render inside the role="menu" panel.
        b.AddAttribute(21, "role", "menu");
        if (Header is not null)
        {
            b.OpenElement(22, "div");
            b.AddAttribute(23, "class", "oxm-header");
            b.AddContent(24, Header);
            b.CloseElement();
        }
        b.AddContent(25, ChildContent);
        b.CloseElement();
        b.CloseElement();
    }
}
