/*
 * Renders a labelled select over a list of value and label pairs, optionally headed by a
 * placeholder, with a chevron icon beside it, and reports the chosen value through ValueChanged
 * for two-way binding. Each option's HTML value is its index in Options, not the value itself, so
 * TValue never has to become a string; ChangeAsync maps the posted index back into Options. On
 * render, each option is marked selected by comparing its value with Value under the default
 * equality comparer.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Alnotra.Ui.Components;

namespace Alnotra.Partner.Ui.Components;

/// <summary>
/// A labelled select, shared shape with the field components.
/// </summary>
public class PSelect<TValue> : ComponentBase
{
    private async Task ChangeAsync(ChangeEventArgs e)
    {
        // The value goes over as a position, so two options sharing a code
        // cannot select as one.
        var i = int.TryParse(e.Value?.ToString(), out var p) && p >= 0 && p < Options.Count
            ? p : -1;
        Value = i < 0 ? default : Options[i].Value;
        await ValueChanged.InvokeAsync(Value);
    }

    [Parameter] [EditorRequired] public IReadOnlyList<(TValue Value, string Label)> Options { get; set; }
        = System.Array.Empty<(TValue, string)>();
    [Parameter] public string Label { get; set; }
    [Parameter] public string Empty { get; set; }
    [Parameter] public TValue Value { get; set; }
    [Parameter] public EventCallback<TValue> ValueChanged { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "oxi-field oxi-select");
        if (Label != null)
        {
            builder.OpenElement(2, "label");
            builder.AddAttribute(3, "class", "oxi-label");
            builder.AddContent(4, Label);
            builder.CloseElement();
        }

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "oxi-box");

        builder.OpenElement(7, "select");
        builder.AddAttribute(8, "class", "oxi-input oxk-select");
        builder.AddAttribute(9, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ChangeAsync));
        if (Empty != null)
        {
            builder.OpenElement(10, "option");
            builder.AddAttribute(11, "value");
            // For a value-type TValue such as int, Value is null is never true, so the placeholder
            // is only preselected when TValue allows null.
            builder.AddAttribute(12, "selected", Value is null);
            builder.AddContent(13, Empty);
            builder.CloseElement();
        }
        for (var i = 0; i < Options.Count; i++)
        {
            var option = Options[i];
            builder.OpenElement(14, "option");
            // The index written here is what ChangeAsync reads back, so Options must keep the same
            // order between a render and the change that follows it.
            builder.AddAttribute(15, "value", i);
            builder.AddAttribute(16, "selected", EqualityComparer<TValue>.Default.Equals(option.Value, Value));
            builder.AddContent(17, option.Label);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.AddMarkupContent(18, "\n        ");

        builder.OpenElement(19, "span");
        builder.AddAttribute(20, "class", "oxi-adorn oxk-select-caret");
        builder.AddAttribute(21, "aria-hidden", "true");
        builder.OpenComponent<Icon>(22);
        builder.AddComponentParameter(23, "Name", "chevron-down");
        builder.AddComponentParameter(24, "Size", 16);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
}
