using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Alnotra.Ui.Components.Kit;

/*
 * OxPerson
 * Horizontal person cell on the canonical OxAvatar: the avatar followed by a
 * name line and an optional sub line. Pure derived markup.
 */
public class OxPerson : ComponentBase
{
    // ---- Parameters ------------------------------------------------------
    [Parameter] public string? Name { get; set; }
    [Parameter] public string? Sub { get; set; }
    [Parameter] public int Size { get; set; } = 32; // avatar px width/height
    [Parameter] public string? CssClass { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        // A null CssClass leaves a trailing space in the class.
        builder.AddAttribute(1, "class", "oxk-person " + CssClass);

        builder.OpenComponent<OxAvatar>(2);
        // The same Name feeds the avatar and the text line, so they cannot disagree.
        builder.AddComponentParameter(3, "Name", Name);
        builder.AddComponentParameter(4, "Size", Size);
        builder.CloseComponent();

        builder.OpenElement(5, "span");
        builder.OpenElement(6, "span");
        builder.AddContent(7, Name);
        builder.CloseElement();
        // Only null hides the sub line. An empty string renders an empty small.
        if (Sub != null)
        {
            builder.OpenElement(8, "small");
            builder.AddContent(9, Sub);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();
    }
}
