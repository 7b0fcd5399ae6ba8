/*
 * Renders one numeric text input, shown as Length cells through the --cells style, inside the
 * shared OxField wrapper, which receives the inherited label, hint, error and message id.
 * BuildRenderTree hands RenderCells to OxField as its ChildContent. The input's id is the same
 * FieldId that is passed to the field as For.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Alnotra.Ui.Components.Kit;

/*
 * OxOtp
 * A verification-code / PIN entry: one numeric text input styled as Length cells
 * (--cells), wrapped in OxField. inputmode="numeric", autocomplete="one-time-code",
 * pattern + maxlength = Length.
 */
public class OxOtp : OxInputBase
{
    // ---- Parameters ------------------------------------------------------
    [Parameter] public int Length { get; set; } = 6;
    [Parameter] public bool AutoFocus { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<OxField>(0);
        builder.AddComponentParameter(1, "Css", FieldCss("oxi-otp"));
        builder.AddComponentParameter(2, "Label", Label);
        builder.AddComponentParameter(3, "HideLabel", HideLabel);
        builder.AddComponentParameter(4, "For", FieldId);
        builder.AddComponentParameter(5, "Required", Required);
        builder.AddComponentParameter(6, "Hint", Hint);
        builder.AddComponentParameter(7, "Error", Error);
        builder.AddComponentParameter(8, "MessageId", MessageId);
        builder.AddAttribute(9, "ChildContent", (RenderFragment)RenderCells);
        builder.CloseComponent();
    }

    private void RenderCells(RenderTreeBuilder builder)
    {
        // With the default Length of 6 the input gets pattern [0-9]{6}, maxlength 6 and style
        // --cells:6, so the pattern, the length limit and the cell count always agree.
        var length = Length.ToString();

        builder.OpenElement(10, "input");
        // Captured attributes are added first, and the explicit attributes after them win on a
        // name clash, so callers cannot replace id, name, type or the other fixed attributes.
        builder.AddMultipleAttributes(11, Attributes);
        builder.AddAttribute(12, "id", FieldId);
        builder.AddAttribute(13, "name", Name);
        builder.AddAttribute(14, "class", "oxi-otp-cells");
        builder.AddAttribute(15, "type", "text");
        builder.AddAttribute(16, "inputmode", "numeric");
        builder.AddAttribute(17, "autocomplete", "one-time-code");
        builder.AddAttribute(18, "pattern", "[0-9]{" + length + "}");
        builder.AddAttribute(19, "maxlength", Length);
        // A false value for required, disabled or autofocus omits the attribute, and a null
        // aria-invalid is dropped in the same way.
        builder.AddAttribute(20, "required", Required);
        builder.AddAttribute(21, "disabled", Disabled);
        builder.AddAttribute(22, "autofocus", AutoFocus);
        builder.AddAttribute(23, "style", "--cells:" + length);
        builder.AddAttribute(24, "aria-invalid", Invalid ? "true" : null);
        builder.AddAttribute(25, "aria-describedby", DescribedBy);
        builder.CloseElement();
    }
}
