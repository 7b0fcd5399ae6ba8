/*
 * Renders a multi-line text input inside OxField, which takes the label, hint, error and message
 * id, so this field shares its wrapper with the other inputs. The inherited FieldId ties the
 * label's For to the textarea's id, and DescribedBy feeds aria-describedby. When ShowCount is on
 * and MaxLength is set, a counter goes into the field's Aside slot, and the textarea gets a
 * data-ox-count attribute that holds that counter's id.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>A multi-line text field. Two-way bindable via @bind-Value.</summary>
public class OxTextArea : OxInputBase
{
    /// <summary>The text.</summary>
    [Parameter] public string? Value { get; set; }

    /// <summary>Placeholder text.</summary>
    [Parameter] public string? Placeholder { get; set; }

    /// <summary>Starting height in lines. Default 3.</summary>
    [Parameter] public int Rows { get; set; } = 3;

    /// <summary>Cap growth at this many lines.</summary>
    [Parameter] public int? MaxRows { get; set; }

    /// <summary>Maximum characters allowed.</summary>
    [Parameter] public int? MaxLength { get; set; }

    /// <summary>Show the character count. Only shown when MaxLength is set.</summary>
    [Parameter] public bool ShowCount { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<OxField>(0);
        __builder.AddComponentParameter(1, "Css", FieldCss("oxi-text"));
        __builder.AddComponentParameter(2, "Label", Label);
        __builder.AddComponentParameter(3, "HideLabel", HideLabel);
        __builder.AddComponentParameter(4, "For", FieldId);
        __builder.AddComponentParameter(5, "Required", Required);
        __builder.AddComponentParameter(6, "Hint", Hint);
        __builder.AddComponentParameter(7, "Error", Error);
        __builder.AddComponentParameter(8, "MessageId", MessageId);
        // Both conditions are needed: without MaxLength there is no limit to show, so ShowCount
        // alone renders nothing.
        __builder.AddComponentParameter(9, "Aside", ShowCount && MaxLength != null ? Counter : null);
        __builder.AddAttribute(10, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenElement(11, "div");
            __builder2.AddAttribute(12, "class", "oxi-box multi");
            __builder2.OpenElement(13, "textarea");
            __builder2.AddMultipleAttributes(14, Attributes);
            __builder2.AddAttribute(15, "id", FieldId);
            __builder2.AddAttribute(16, "name", Name);
            __builder2.AddAttribute(17, "class", "oxi-input rs-v");
            __builder2.AddAttribute(18, "rows", Rows);
            // Sizing goes to CSS custom properties: Rows 3 with MaxRows 8 gives
            // "--rows:3;--max-rows:8", and with MaxRows null it gives just "--rows:3;".
            __builder2.AddAttribute(19, "style", "--rows:" + Rows.ToString() + ";" + (MaxRows == null ? "" : $"--max-rows:{MaxRows}"));
            __builder2.AddAttribute(20, "placeholder", Placeholder);
            __builder2.AddAttribute(21, "maxlength", MaxLength);
            __builder2.AddAttribute(22, "required", Required);
            __builder2.AddAttribute(23, "disabled", Disabled);
            __builder2.AddAttribute(24, "readonly", ReadOnly);
            // Null leaves the attribute off entirely rather than writing aria-invalid="false".
            __builder2.AddAttribute(25, "aria-invalid", Invalid ? "true" : null);
            __builder2.AddAttribute(26, "aria-describedby", DescribedBy);
            // This must match the id built in Counter, which is MessageId plus "-count", or the
            // textarea and its counter lose their link.
            __builder2.AddAttribute(27, "data-ox-count", ShowCount && MaxLength != null ? MessageId + "-count" : null);
            __builder2.AddContent(28, Value);
            __builder2.CloseElement();
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
    }

    /// <summary>
    /// Shows the length of Value at this render over MaxLength: "hello" with MaxLength 200 reads
    /// "5/200", and a null Value counts as 0. Screen readers announce changes to the count through
    /// aria-live.
    /// </summary>
    private RenderFragment Counter => __builder =>
    {
        __builder.OpenElement(29, "span");
        __builder.AddAttribute(30, "class", "oxi-count");
        __builder.AddAttribute(31, "id", MessageId + "-count");
        __builder.AddAttribute(32, "aria-live", "polite");
        __builder.AddContent(33, (Value ?? "").Length);
        __builder.AddContent(34, "/");
        __builder.AddContent(35, MaxLength);
        __builder.CloseElement();
    };
}
