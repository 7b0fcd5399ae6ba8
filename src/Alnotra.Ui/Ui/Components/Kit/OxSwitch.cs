using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>A two-state toggle for a setting that takes effect the instant it changes, where a checkbox would ask for a Save. Use OxCheckBox instead when the value is reviewed and submitted with a form: a switch is plainly different, it asks to act now, not on Save. Two-way bindable.</summary>
public class OxSwitch : OxInputBase
{
    /// <summary>On or off.</summary>
    [Parameter] public bool Checked { get; set; }

    /// <summary>Supporting detail under the label.</summary>
    [Parameter] public string? Description { get; set; }

    /// <summary>Put the label before the switch instead of after. Use when a list of switches reads better with the words on a fixed left edge; the default suits a single setting in a card or settings row.</summary>
    [Parameter] public bool LabelBefore { get; set; }

    /// <summary>The form value posted when on; nothing is posted when off.</summary>
    [Parameter] public string Value { get; set; } = "true";

    /// <summary>
    /// Label is not passed to OxField. The label element below wraps the input and names it, so
    /// clicking the words or the track toggles the switch.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<OxField>(0);
        __builder.AddComponentParameter(1, "Css", FieldCss("oxi-switch"));
        __builder.AddComponentParameter(2, "Hint", Hint);
        __builder.AddComponentParameter(3, "Error", Error);
        __builder.AddComponentParameter(4, "MessageId", MessageId);
        __builder.AddAttribute(5, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenElement(6, "label");
            __builder2.AddAttribute(7, "class", "oxi-check-row " + (LabelBefore ? "before spread" : ""));
            __builder2.OpenElement(8, "input");
            // The splatted attributes come first. For a repeated name Blazor keeps the last value,
            // so type, role, id, name, value, checked and disabled below override any the caller
            // supplies.
            __builder2.AddMultipleAttributes(9, Attributes);
            __builder2.AddAttribute(10, "type", "checkbox");
            __builder2.AddAttribute(11, "role", "switch");
            __builder2.AddAttribute(12, "class", "oxi-native");
            __builder2.AddAttribute(13, "id", FieldId);
            __builder2.AddAttribute(14, "name", Name);
            __builder2.AddAttribute(15, "value", Value);
            // A false bool makes Blazor leave checked out entirely. An unchecked checkbox posts
            // nothing, which is why Value is sent only when the switch is on.
            __builder2.AddAttribute(16, "checked", Checked);
            __builder2.AddAttribute(17, "disabled", Disabled);
            __builder2.AddAttribute(18, "aria-describedby", DescribedBy);
            __builder2.CloseElement();
            __builder2.AddMarkupContent(19, "\n        ");
            __builder2.AddMarkupContent(20, "<span class=\"oxi-track\" aria-hidden=\"true\"><span class=\"oxi-thumb\"></span></span>");
            // The text block appears when either Label or Description is set. With only a
            // description, the first span renders empty.
            if (Label != null || Description != null)
            {
                __builder2.OpenElement(21, "span");
                __builder2.AddAttribute(22, "class", "oxi-check-text");
                __builder2.OpenElement(23, "span");
                __builder2.AddContent(24, Label);
                __builder2.CloseElement();
                if (Description != null)
                {
                    __builder2.OpenElement(25, "small");
                    __builder2.AddContent(26, Description);
                    __builder2.CloseElement();
                }
                __builder2.CloseElement();
            }
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
    }
}
