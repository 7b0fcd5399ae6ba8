/*
 * Renders a non-modal message box as one div whose classes come from Severity, Variant, Dense and
 * CssClass, with an optional icon column, a body and an optional close button. Warning and Error
 * messages get role alert, and every other severity gets role status. An explicit Icon overrides
 * the icon derived from Severity. The component holds no state, so each render rebuilds the markup
 * from the current parameters.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Alnotra.Ui.Components.Kit;

/*
 * OxMessage
 * Non-modal message. Severity + variant map onto css classes, with an optional
 * icon column, a title, the text/body, optional actions and an optional dismiss
 * button. Warnings and errors are announced as alerts, everything else as status.
 * The DefaultIcon follows the message severity.
 */
public class OxMessage : ComponentBase
{
    // ---- Parameters ------------------------------------------------------
    [Parameter] public MessageVariant Variant { get; set; }
    [Parameter] public string? Title { get; set; }
    [Parameter] public string? Text { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }
    [Parameter] public RenderFragment? Actions { get; set; }
    [Parameter] public string? Icon { get; set; }
    [Parameter] public bool Closable { get; set; }
    [Parameter] public bool Dense { get; set; }
    [Parameter] public string? CssClass { get; set; }
    [Parameter] public Severity Severity { get; set; } = Severity.Info;
    [Parameter] public bool ShowIcon { get; set; } = true;

    /// <summary>
    /// Success, Warning and Error each map to their own icon name; Info and every other severity,
    /// Primary included, fall through to "info".
    /// </summary>
    private string DefaultIcon => Severity switch
    {
        Severity.Success => "check-circle",
        Severity.Warning => "alert",
        Severity.Error => "x-circle",
        _ => "info",
    };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The enum member name is lowercased to form the var- class, so renaming a MessageVariant
        // member changes the CSS class it produces.
        var variant = Variant.ToString().ToLowerInvariant();

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", $"oxmsg {KitCss.Sev(Severity)} var-{variant} {(Dense ? "dense" : "")} {CssClass}");
        // Under ARIA, alert is announced assertively and status politely, so only warnings and
        // errors interrupt a screen reader.
        builder.AddAttribute(2, "role", Severity is Severity.Warning or Severity.Error ? "alert" : "status");

        if (ShowIcon)
        {
            builder.OpenElement(3, "span");
            builder.AddAttribute(4, "class", "oxmsg-icon");
            builder.AddAttribute(5, "aria-hidden", "true");
            builder.OpenComponent<Icon>(6);
            // An explicit Icon wins even when Severity changes; the wrapping span is aria-hidden,
            // so the icon adds nothing to the accessible text.
            builder.AddComponentParameter(7, "Name", Icon ?? DefaultIcon);
            builder.AddComponentParameter(8, "Size", 18);
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "oxmsg-body");
        if (Title != null)
        {
            builder.OpenElement(11, "strong");
            builder.AddAttribute(12, "class", "oxmsg-title");
            builder.AddContent(13, Title);
            builder.CloseElement();
        }
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "oxmsg-text");
        // Text and ChildContent both render into the same text div, Text first, so a caller may
        // pass either one or both.
        builder.AddContent(16, Text);
        builder.AddContent(17, ChildContent);
        builder.CloseElement();
        if (Actions != null)
        {
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "oxmsg-actions");
            builder.AddContent(20, Actions);
            builder.CloseElement();
        }
        builder.CloseElement();

        if (Closable)
        {
            // The button carries only the data-ox-dismiss marker and no click handler, so this
            // component never hides itself; Closable just adds the button.
            builder.OpenElement(21, "button");
            builder.AddAttribute(22, "type", "button");
            builder.AddAttribute(23, "class", "oxmsg-close");
            builder.AddAttribute(24, "data-ox-dismiss");
            builder.AddAttribute(25, "aria-label", "Dismiss");
            builder.OpenComponent<Icon>(26);
            builder.AddComponentParameter(27, "Name", "close");
            builder.AddComponentParameter(28, "Size", 16);
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
