/*
 * Renders a file input inside an OxField in group mode, so the label becomes a fieldset legend and
 * the hint or error shows below the drop zone. The zone holds the input, an upload icon, the drop
 * text with a browse cue and the optional rules line. An empty list element follows the zone. The
 * input's data-ox-files attribute and the list's id are both built from FieldId, which is what
 * ties the two together.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>
/// A file-picker with a drop zone. The picked files are rendered by oui.js (client-side)
/// into the list element keyed by the input id. A plain file input - no bytes cross interop.
/// </summary>
/// <code lang="razor">
/// &lt;OxFileUpload Label="Invoice document" Accept=".pdf,.jpg,.png" Multiple Required
///                DropText="Drop transaction documents here"
///                Rules="PDF, PNG, JPG up to 10 MB each" /&gt;
/// </code>
public class OxFileUpload : OxInputBase
{
    [Parameter]
    public string? Accept { get; set; }

    [Parameter]
    public bool Multiple { get; set; }

    [Parameter]
    public string DropText { get; set; } = "Drop a file here";

    /// <summary>Short line under the drop text, e.g. "PDF, PNG, JPG up to 10 MB each".</summary>
    [Parameter]
    public string? Rules { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<OxField>(0);
        builder.AddComponentParameter(1, "Css", FieldCss("oxi-upload"));
        builder.AddComponentParameter(2, "Label", Label);
        builder.AddComponentParameter(3, "Required", Required);
        builder.AddComponentParameter(4, "Hint", Hint);
        builder.AddComponentParameter(5, "Error", Error);
        builder.AddComponentParameter(6, "MessageId", MessageId);
        // Group true makes OxField emit a fieldset and legend rather than a label with a for
        // attribute, so no For is passed here.
        builder.AddComponentParameter(7, "Group", true);
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(inner =>
        {
            inner.OpenElement(9, "div");
            // Disabled adds the off class to the zone as well as setting the disabled attribute on
            // the input below.
            inner.AddAttribute(10, "class", "oxi-up-zone " + (Disabled ? "off" : ""));
            inner.OpenElement(11, "input");
            // Spliced before the explicit attributes so that type, class, id and the rest override
            // any same-named keys, since Blazor keeps the last value given for an attribute.
            inner.AddMultipleAttributes(12, Attributes);
            inner.AddAttribute(13, "type", "file");
            inner.AddAttribute(14, "class", "oxi-up-input");
            inner.AddAttribute(15, "id", FieldId);
            inner.AddAttribute(16, "name", Name);
            inner.AddAttribute(17, "accept", Accept);
            // multiple, required and disabled are boolean attributes, present only when their
            // parameter is true.
            inner.AddAttribute(18, "multiple", Multiple);
            inner.AddAttribute(19, "required", Required);
            inner.AddAttribute(20, "disabled", Disabled);
            inner.AddAttribute(21, "aria-describedby", DescribedBy);
            // Must equal the list id set further down. For example, FieldId "doc" gives
            // data-ox-files="doc-list" here and a list with id doc-list below.
            inner.AddAttribute(22, "data-ox-files", FieldId + "-list");
            inner.CloseElement();
            inner.AddMarkupContent(23, "\n        ");
            inner.OpenElement(24, "span");
            inner.AddAttribute(25, "class", "oxi-up-icon");
            inner.AddAttribute(26, "aria-hidden", "true");
            inner.OpenComponent<Icon>(27);
            inner.AddComponentParameter(28, "Name", "upload");
            inner.AddComponentParameter(29, "Size", 24);
            inner.CloseComponent();
            inner.CloseElement();
            inner.AddMarkupContent(30, "\n        ");
            inner.OpenElement(31, "span");
            inner.AddAttribute(32, "class", "oxi-up-text");
            inner.OpenElement(33, "strong");
            inner.AddContent(34, DropText);
            inner.CloseElement();
            // A plain-text space keeps the drop text apart from the word "or".
            inner.AddContent(35, " ");
            inner.AddMarkupContent(36, "<span class=\"muted\">or</span> ");
            inner.AddMarkupContent(37, "<span class=\"oxi-up-browse\">browse</span>");
            inner.CloseElement();
            if (Rules is not null)
            {
                inner.OpenElement(38, "span");
                inner.AddAttribute(39, "class", "oxi-up-rules muted small");
                inner.AddContent(40, Rules);
                inner.CloseElement();
            }
            inner.CloseElement();
            inner.AddMarkupContent(41, "\n    ");
            // The list is rendered with no items. aria-live polite asks screen readers to announce
            // changes to its contents without interrupting.
            inner.OpenElement(42, "ul");
            inner.AddAttribute(43, "class", "oxi-up-list");
            inner.AddAttribute(44, "id", FieldId + "-list");
            inner.AddAttribute(45, "aria-live", "polite");
            inner.CloseElement();
        }));
        builder.CloseComponent();
    }
}
