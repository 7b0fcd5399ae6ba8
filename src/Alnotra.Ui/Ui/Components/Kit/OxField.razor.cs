using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>
/// The label + hint/error wrapper that gives form controls their consistent rhythm.
/// When Group is set it renders a &lt;fieldset&gt;/&lt;legend&gt; (radio and checkbox
/// groups), otherwise it renders a div with an associated label.
/// </summary>
public class OxField : ComponentBase
{
    /// <summary>Wrapper class. oxi-field by default; OxCheckBox passes oxi-check.</summary>
    [Parameter]
    public string Css { get; set; } = "oxi-field";

    [Parameter]
    public string? Label { get; set; }

    /// <summary>Visually hide the label.</summary>
    [Parameter]
    public bool HideLabel { get; set; }

    /// <summary>ID of the control the label belongs to.</summary>
    [Parameter]
    public string? For { get; set; }

    [Parameter]
    public bool Required { get; set; }

    [Parameter]
    public string? Hint { get; set; }

    [Parameter]
    public string? Error { get; set; }

    /// <summary>ID for the hint/error element, so the control can point at it.</summary>
    [Parameter]
    public string? MessageId { get; set; }

    /// <summary>Group of radios or checkboxes - render as &lt;fieldset&gt;.</summary>
    [Parameter]
    public bool Group { get; set; }

    /// <summary>Short line on the right of the hint/error row.</summary>
    [Parameter]
    public RenderFragment? Aside { get; set; }

    /// <summary>The control(s), plus any hint content between them and the message line.</summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Only an error or hint renders an element with MessageId, so the reference is dropped when
    /// neither is set; an Aside alone carries no id.
    /// </summary>
    private string? DescribedBy => Error is not null || Hint is not null ? MessageId : null;

    private RenderFragment Below => builder =>
    {
        if (Error is not null || Hint is not null || Aside is not null)
        {
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "oxi-below");
            // Error takes precedence over Hint and only one is shown; both use MessageId, which
            // keeps that id unique.
            if (Error is not null)
            {
                builder.OpenElement(23, "div");
                builder.AddAttribute(24, "class", "oxi-msg");
                builder.AddAttribute(25, "id", MessageId);
                // role="alert" has the error announced as soon as it renders.
                builder.AddAttribute(26, "role", "alert");
                builder.OpenComponent<Icon>(27);
                builder.AddComponentParameter(28, "Name", "alert");
                builder.AddComponentParameter(29, "Size", 14);
                builder.CloseComponent();
                builder.OpenElement(30, "span");
                builder.AddContent(31, Error);
                builder.CloseElement();
                builder.CloseElement();
            }
            else if (Hint is not null)
            {
                builder.OpenElement(32, "div");
                builder.AddAttribute(33, "class", "oxi-hint");
                builder.AddAttribute(34, "id", MessageId);
                builder.AddContent(35, Hint);
                builder.CloseElement();
            }
            else
            {
                // The placeholder keeps Aside as the second child of the row when there is no
                // message.
                builder.AddMarkupContent(36, "<span></span>");
            }
            builder.AddContent(37, Aside);
            builder.CloseElement();
        }
    };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Group)
        {
            builder.OpenElement(0, "fieldset");
            builder.AddAttribute(1, "class", Css);
            // In the group form the fieldset itself carries the description and invalid state; in
            // the div form the control has to set them.
            builder.AddAttribute(2, "aria-describedby", DescribedBy);
            builder.AddAttribute(3, "aria-invalid", Error is not null ? "true" : null);
            // HideLabel and For apply only to the label in the div form; the legend is always
            // visible.
            if (Label is not null)
            {
                builder.OpenElement(4, "legend");
                builder.AddAttribute(5, "class", "oxi-label");
                builder.AddContent(6, Label);
                if (Required)
                {
                    builder.AddMarkupContent(7, "<span class=\"oxi-req\" aria-hidden=\"true\">*</span>");
                }
                builder.CloseElement();
            }
            builder.AddContent(8, ChildContent);
            builder.AddMarkupContent(9, "\n        ");
            // Below uses sequence numbers 21-37, apart from this method's 0-20.
            builder.AddContent(10, Below);
            builder.CloseElement();
            return;
        }
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", Css);
        if (Label is not null)
        {
            builder.OpenElement(13, "label");
            builder.AddAttribute(14, "class", "oxi-label " + (HideLabel ? "oui-sr" : ""));
            builder.AddAttribute(15, "for", For);
            builder.AddContent(16, Label);
            // The asterisk is hidden from assistive tech, so the control's own required attribute
            // must convey the requirement.
            if (Required)
            {
                builder.AddMarkupContent(17, "<span class=\"oxi-req\" aria-hidden=\"true\">*</span>");
            }
            builder.CloseElement();
        }
        builder.AddContent(18, ChildContent);
        builder.AddMarkupContent(19, "\n        ");
        builder.AddContent(20, Below);
        builder.CloseElement();
    }
}
