using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components;

/// <summary>What a screen shows when there is nothing to show, so every list in the suite says it the same way.</summary>
/// <remarks>
/// Most of the markup is the icon and the class -- this centralises the pattern. The default icon
/// reads as "nothing here yet" without a translation step; a tool that wants something more specific
/// to say passes its own.
/// </remarks>
public class EmptyState : ComponentBase
{
    /// <summary>What the paragraph under the icon says. Defaults to the neutral phrase, not a call to action.</summary>
    [Parameter]
    public string Text { get; set; } = "Nothing here yet.";

    /// <summary>Markup for an action — usually an Anchor or a Button, rendered just under the paragraph.</summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>The icon to draw. Defaults to "inbox".</summary>
    [Parameter]
    public string Icon { get; set; } = "inbox";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "oui-empty");
        // role="status" lets a screen reader announce the empty state politely when a list
        // empties.
        builder.AddAttribute(2, "role", "status");

        builder.OpenElement(3, "span");
        builder.AddAttribute(4, "class", "empty-icon");
        // The icon is aria-hidden; the paragraph alone carries the meaning for assistive tech.
        builder.AddAttribute(5, "aria-hidden", "true");
        builder.OpenComponent<Icon>(6);
        // "this." selects the string property, since the bare name Icon is also the component type
        // used on the line above.
        builder.AddComponentParameter(7, "Name", this.Icon);
        builder.AddComponentParameter(8, "Size", 22);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(9, "p");
        builder.AddContent(10, Text);
        builder.CloseElement();

        // The action renders after the paragraph. A null ChildContent adds nothing.
        builder.AddContent(11, ChildContent);

        builder.CloseElement();
    }
}
