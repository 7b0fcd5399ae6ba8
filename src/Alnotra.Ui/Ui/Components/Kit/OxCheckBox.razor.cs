/*
 * Renders a native checkbox inside an OxField wrapper. OxField receives the hint, error and
 * message id, so it draws the message line under the row. The input, a decorative tick and the
 * text all sit in one label element, so a click anywhere on the text toggles the box.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

public class OxCheckBox : OxInputBase
{
    /// <summary>The submitted value when checked. Defaults to "true".</summary>
    [Parameter]
    public string Value { get; set; } = "true";

    [Parameter]
    public bool Checked { get; set; }

    [Parameter]
    public string? Description { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<OxField>(0);
        builder.AddComponentParameter(1, "Css", FieldCss("oxi-check"));
        builder.AddComponentParameter(2, "Hint", Hint);
        builder.AddComponentParameter(3, "Error", Error);
        builder.AddComponentParameter(4, "MessageId", MessageId);
        // Label is not among the parameters handed to OxField, so OxField renders no label of its
        // own; the label text is drawn in the text span further down instead.
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(inner =>
        {
            inner.OpenElement(6, "label");
            inner.AddAttribute(7, "class", "oxi-check-row");
            inner.OpenElement(8, "input");
            // Spliced first so that the explicit type, class, id and the attributes after it win
            // when a key repeats, since Blazor keeps the last value given for a duplicated
            // attribute.
            inner.AddMultipleAttributes(9, Attributes);
            inner.AddAttribute(10, "type", "checkbox");
            inner.AddAttribute(11, "class", "oxi-native");
            inner.AddAttribute(12, "id", FieldId);
            inner.AddAttribute(13, "name", Name);
            inner.AddAttribute(14, "value", Value);
            // Boolean attributes are emitted only when true, so Checked false leaves the attribute
            // off. A browser form submits Name=Value only for a checked box.
            inner.AddAttribute(15, "checked", Checked);
            inner.AddAttribute(16, "disabled", Disabled);
            inner.AddAttribute(17, "required", Required);
            // Null drops the attribute rather than writing aria-invalid="false".
            inner.AddAttribute(18, "aria-invalid", Invalid ? "true" : null);
            inner.AddAttribute(19, "aria-describedby", DescribedBy);
            inner.CloseElement();
            inner.AddMarkupContent(20, "\n        ");
            inner.AddMarkupContent(21, "<span class=\"oxi-tick\" aria-hidden=\"true\"><svg viewBox=\"0 0 16 16\" width=\"12\" height=\"12\"><path d=\"M3 8.5l3.2 3L13 4.5\"></path></svg></span>");
            // When Label, ChildContent and Description are all null the text span is skipped,
            // leaving just the box and the tick.
            if (Label is not null || ChildContent is not null || Description is not null)
            {
                inner.OpenElement(22, "span");
                inner.AddAttribute(23, "class", "oxi-check-text");
                inner.OpenElement(24, "span");
                inner.AddContent(25, Label);
                inner.AddContent(26, ChildContent);
                if (Required)
                {
                    // aria-hidden keeps screen readers from reading the asterisk; the required
                    // state reaches them through the input's required attribute.
                    inner.AddMarkupContent(27, "<span class=\"oxi-req\" aria-hidden=\"true\">*</span>");
                }
                inner.CloseElement();
                if (Description is not null)
                {
                    inner.OpenElement(28, "small");
                    inner.AddContent(29, Description);
                    inner.CloseElement();
                }
                inner.CloseElement();
            }
            inner.CloseElement();
        }));
        builder.CloseComponent();
    }
}
