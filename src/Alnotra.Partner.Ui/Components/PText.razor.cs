/*
 * Renders a labelled single-line input or, when Multiline is set, a textarea, with an optional
 * hint below and a required asterisk on the label. Both variants share one generated id and one
 * change handler, SetAsync, which normalises the text and writes it back through ValueChanged.
 * Attributes such as placeholder, maxlength and inputmode are passed through as given, so a null
 * parameter leaves that attribute off.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Partner.Ui.Components;

/// <summary>
/// A labelled text box in the field shape every Partner form uses — label above,
/// box, hint below.
/// </summary>
public class PText : ComponentBase
{
    private async Task SetAsync(string v)
    {
        // Blank or whitespace-only text becomes null and anything else is trimmed, so "  Block B
        // " is stored as "Block B"; the parent sees the normalised value, not what was typed.
        Value = string.IsNullOrWhiteSpace(v) ? null : v.Trim();
        await ValueChanged.InvokeAsync(Value);
    }

    [Parameter] public string Label { get; set; }
    [Parameter] public string Type { get; set; } = "text";
    [Parameter] public string Value { get; set; }
    [Parameter] public EventCallback<string> ValueChanged { get; set; }
    [Parameter] public string Placeholder { get; set; }
    [Parameter] public string Hint { get; set; }
    [Parameter] public int? MaxLength { get; set; }
    [Parameter] public string InputMode { get; set; }
    [Parameter] public bool Required { get; set; }
    [Parameter] public int Rows { get; set; } = 3;
    [Parameter] public bool Multiline { get; set; }
    /// <summary>
    /// A random eight-character suffix keeps each instance's id unique so the label's for points at
    /// this control.
    /// </summary>
    private readonly string id = "p" + System.Guid.NewGuid().ToString("N")[..8];

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "oxi-field oxi-text");
        if (Label != null)
        {
            builder.OpenElement(2, "label");
            builder.AddAttribute(3, "class", "oxi-label");
            builder.AddAttribute(4, "for", id);
            builder.AddContent(5, Label);
            if (Required)
                builder.AddMarkupContent(6, "<span class=\"oxi-req\" aria-hidden=\"true\">*</span>");
            builder.CloseElement();
        }

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "oxi-box");
        // The textarea takes Rows but ignores Type and InputMode, and the input ignores Rows. The
        // two branches use different sequence numbers, so switching Multiline replaces the element
        // rather than patching it.
        if (Multiline)
        {
            builder.OpenElement(9, "textarea");
            builder.AddAttribute(10, "id", id);
            builder.AddAttribute(11, "class", "oxi-input");
            builder.AddAttribute(12, "rows", Rows);
            builder.AddAttribute(13, "placeholder", Placeholder);
            builder.AddAttribute(14, "maxlength", MaxLength);
            builder.AddAttribute(15, "value", Value);
            builder.AddAttribute(16, "onchange",
                EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetAsync(e.Value?.ToString())));
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(17, "input");
            builder.AddAttribute(18, "id", id);
            builder.AddAttribute(19, "class", "oxi-input");
            builder.AddAttribute(20, "type", Type);
            builder.AddAttribute(21, "value", Value);
            builder.AddAttribute(22, "placeholder", Placeholder);
            builder.AddAttribute(23, "maxlength", MaxLength);
            builder.AddAttribute(24, "inputmode", InputMode);
            builder.AddAttribute(25, "autocomplete", "off");
            builder.AddAttribute(26, "onchange",
                EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetAsync(e.Value?.ToString())));
            builder.CloseElement();
        }
        builder.CloseElement();

        // Hint renders only when non-null; an empty string still produces an empty hint row.
        if (Hint != null)
        {
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "oxi-below small muted");
            builder.AddContent(29, Hint);
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
