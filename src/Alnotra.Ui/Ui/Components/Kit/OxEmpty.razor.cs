/*
 * Renders an empty-state block announced as a status region. It shows a decorative icon, an
 * optional bold title and muted text. An actions row is added only when child content is supplied.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>An empty-state block: big icon + title + text + next best actions.</summary>
public class OxEmpty : ComponentBase
{
    /// <summary>Icon name.</summary>
    [Parameter]
    public string Icon { get; set; } = "inbox";

    [Parameter]
    public string? Title { get; set; }

    [Parameter]
    public string? Text { get; set; }

    /// <summary>Tighter (inside a card / panel).</summary>
    [Parameter]
    public bool Compact { get; set; }

    /// <summary>Next-best-action buttons / links.</summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public string? CssClass { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // Compact adds the compact class here and also shrinks the icon below from 24 to 20.
        builder.AddAttribute(1, "class", "oxk-empty " + (Compact ? "compact" : "") + " " + CssClass);
        // The status role makes assistive technology announce the block politely when it appears.
        builder.AddAttribute(2, "role", "status");
        builder.OpenElement(3, "span");
        builder.AddAttribute(4, "class", "oxk-empty-icon");
        // The icon is decorative and hidden from screen readers; the title and text carry the
        // meaning.
        builder.AddAttribute(5, "aria-hidden", "true");
        builder.OpenComponent<Icon>(6);
        builder.AddComponentParameter(7, "Name", Icon);
        builder.AddComponentParameter(8, "Size", Compact ? 20 : 24);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(9, "\n    ");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "oxk-empty-text");
        // Title and Text are each optional; with both null the text div still renders, empty.
        if (Title is not null)
        {
            builder.OpenElement(12, "strong");
            builder.AddContent(13, Title);
            builder.CloseElement();
        }
        if (Text is not null)
        {
            builder.OpenElement(14, "span");
            builder.AddAttribute(15, "class", "muted");
            builder.AddContent(16, Text);
            builder.CloseElement();
        }
        builder.CloseElement();
        // The actions wrapper is left out when ChildContent is null, so no empty div is emitted.
        if (ChildContent is not null)
        {
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "oxk-empty-actions");
            builder.AddContent(19, ChildContent);
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
