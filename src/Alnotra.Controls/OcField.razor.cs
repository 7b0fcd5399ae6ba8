/*
 * Wraps one form control in a div whose classes come from CssClasses, and renders an optional
 * label, the child control, and then at most one message below it. The message is the error when
 * Error is non-empty, otherwise the hint.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Controls;

public class OcField : ComponentBase
{
    [Parameter] public string? Label { get; set; }

    /// <summary>
    /// id of the control being labelled. Optional: when omitted the label gets no <c>for</c>.
    /// </summary>
    [Parameter] public string? For { get; set; }

    [Parameter] public bool Required { get; set; }

    /// <summary>Validation message. Takes precedence over <see cref="Hint"/>.</summary>
    [Parameter] public string? Error { get; set; }

    /// <summary>Hint shown below the control when there is no error.</summary>
    [Parameter] public string? Hint { get; set; }

    [Parameter] public string? CssClass { get; set; }

    /// <summary>The form control itself, e.g. OcInput.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// For example, Error "Too long" and CssClass "wide" give "oc-field has-error wide", while two
    /// empty strings give just "oc-field".
    /// </summary>
    private string CssClasses =>
        "oc-field"
        + (string.IsNullOrEmpty(Error) ? string.Empty : " has-error")
        + (string.IsNullOrEmpty(CssClass) ? string.Empty : " " + CssClass);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", CssClasses);

        // A null or empty Label drops the whole label, so For and the Required asterisk only take
        // effect when there is a label.
        if (!string.IsNullOrEmpty(Label))
        {
            builder.OpenElement(2, "label");
            builder.AddAttribute(3, "class", "oc-label");
            builder.AddAttribute(4, "for", For);
            builder.AddContent(5, Label);
            if (Required)
            {
                // The asterisk is aria-hidden, so screen readers skip it.
                builder.AddMarkupContent(6, "<span class=\"oc-required\" aria-hidden=\"true\">*</span>");
            }

            builder.CloseElement();
        }

        builder.AddContent(7, ChildContent);

        // Because of the else-if, a non-empty Error hides Hint entirely. Only the error span
        // carries role alert.
        if (!string.IsNullOrEmpty(Error))
        {
            builder.OpenElement(8, "span");
            builder.AddAttribute(9, "class", "oc-field__error");
            builder.AddAttribute(10, "role", "alert");
            builder.AddContent(11, Error);
            builder.CloseElement();
        }
        else if (!string.IsNullOrEmpty(Hint))
        {
            builder.OpenElement(12, "span");
            builder.AddAttribute(13, "class", "oc-field__hint");
            builder.AddContent(14, Hint);
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
