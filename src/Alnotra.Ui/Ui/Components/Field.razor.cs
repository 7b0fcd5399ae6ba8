using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components;

/// <summary>Wraps one input, its label, its help text, and its error message — the <c>.oui-field</c> pattern.</summary>
/// <remarks>
/// Renders the <c>&lt;label&gt;</c> itself and wraps <c>ChildContent</c>. The caller renders the input
/// with <c>id="@For"</c> so the label wires up; the component does not take the input as a parameter,
/// so it needs no knowledge of which kit component it is wrapping.
/// </remarks>
public class Field : ComponentBase
{
    /// <summary>The input itself. Render it with <c>id="@For"</c> so the <c>&lt;label for&gt;</c> wires up.</summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>The visible label text, rendered as the <c>&lt;label&gt;</c>'s content.</summary>
    [Parameter]
    [EditorRequired]
    public string Label { get; set; } = "";

    /// <summary>The input's element id. The caller renders the input itself with <c>id="@For"</c> so the label wires up.</summary>
    [Parameter]
    [EditorRequired]
    public string For { get; set; } = "";

    /// <summary>Optional help text under the input. Omit the parameter to render no help line at all.</summary>
    [Parameter]
    public string? Help { get; set; }

    /// <summary>
    /// Field error message, rendered when set. Omit the parameter to render no error line at all.
    /// </summary>
    [Parameter]
    public string? Error { get; set; }

    /// <summary>Whether to render the label's required asterisk. Does not itself mark the input <c>required</c> — set that on the input too.</summary>
    [Parameter]
    public bool Required { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "oui-field");

        builder.OpenElement(2, "label");
        // "for" must match the id the caller puts on the input, or clicking the label will not
        // focus it.
        builder.AddAttribute(3, "for", For);
        builder.AddContent(4, Label);
        if (Required)
        {
            // The asterisk is aria-hidden so it is not read aloud. The input's own required
            // attribute is what tells assistive tech.
            builder.AddMarkupContent(5, "<span aria-hidden=\"true\"> *</span>");
        }
        builder.CloseElement();

        // The input renders between the label and the help/error lines, so their order on screen
        // is fixed.
        builder.AddContent(6, ChildContent);

        // This is a null check, not a blank check, so Help = "" still renders an empty help div.
        // Error behaves the same way.
        if (Help is not null)
        {
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "help");
            // For "email" this gives "email-help", and the error below gets "email-error". The
            // input has to reference these ids itself, for example in aria-describedby.
            builder.AddAttribute(9, "id", For + "-help");
            builder.AddContent(10, Help);
            builder.CloseElement();
        }

        if (Error is not null)
        {
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "error");
            builder.AddAttribute(13, "id", For + "-error");
            // role="alert" announces the error the moment it appears.
            builder.AddAttribute(14, "role", "alert");
            builder.AddContent(15, Error);
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
