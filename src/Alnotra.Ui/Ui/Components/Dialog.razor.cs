using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components;

/// <summary>A modal dialog — use instead of reaching for <c>open</c> on the native <c>&lt;dialog&gt;</c>.</summary>
/// <remarks>
/// Renders a native <c>&lt;dialog&gt;</c>, open when <see cref="Open" /> is set. The header carries the
/// title and a close button marked with <c>data-oui-close</c>.
/// </remarks>
public class Dialog : ComponentBase
{
    /// <summary>The dialog's body. The header with its close button is rendered here, not by the caller.</summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>Whether the dialog is rendered open. Passing <c>false</c> yields a closed dialog.</summary>
    [Parameter]
    public bool Open { get; set; }

    /// <summary>The element id. The title's id is derived from it as <c>{Id}-title</c>.</summary>
    [Parameter]
    [EditorRequired]
    public string Id { get; set; } = "";

    /// <summary>The header title, and — via <c>aria-labelledby</c> — what a screen reader announces when focus enters.</summary>
    [Parameter]
    [EditorRequired]
    public string Title { get; set; } = "";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "dialog");
        builder.AddAttribute(1, "class", "oui-dialog");
        builder.AddAttribute(2, "id", Id);
        // The title id is Id + "-title", so Id must be unique on the page or two dialogs would
        // point at the same heading.
        builder.AddAttribute(3, "aria-labelledby", Id + "-title");
        // A bool attribute renders as a bare "open" when true and is left out entirely when false.
        builder.AddAttribute(4, "open", Open);

        builder.OpenElement(5, "header");
        builder.OpenElement(6, "h2");
        builder.AddAttribute(7, "id", Id + "-title");
        builder.AddContent(8, Title);
        builder.CloseElement();
        // The close button is static markup with no Blazor handler; whatever closes the dialog
        // keys on data-oui-close. type="button" keeps it from submitting an enclosing form.
        builder.AddMarkupContent(9, "<button type=\"button\" class=\"oui-close\" data-oui-close aria-label=\"Close\">×</button>");
        builder.CloseElement();

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "body");
        builder.AddContent(12, ChildContent);
        builder.CloseElement();

        builder.CloseElement();
    }
}
