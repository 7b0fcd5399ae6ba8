/*
 * Renders a fieldset with the oxk-fieldset class and a legend holding Legend, followed by
 * ChildContent. A null CssClass concatenates as empty, leaving only a trailing space in the class.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>A titled block of related fields.</summary>
public class OxFieldset : ComponentBase
{
    [Parameter, EditorRequired]
    public string Legend { get; set; } = string.Empty;

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public string? CssClass { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "fieldset");
        builder.AddAttribute(1, "class", "oxk-fieldset " + CssClass);
        builder.OpenElement(2, "legend");
        builder.AddContent(3, Legend);
        builder.CloseElement();
        builder.AddContent(4, ChildContent);
        builder.CloseElement();
    }
}
