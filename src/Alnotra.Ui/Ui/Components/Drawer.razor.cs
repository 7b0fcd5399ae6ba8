using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components;

/// <summary>A side drawer — the same <c>&lt;dialog&gt;</c> mechanism as <see cref="Dialog" />, but sliding in from the edge instead of centring.</summary>
/// <remarks>
/// Shares its markup with <see cref="Dialog" />; only the <c>.oui-drawer</c> class differs, and the
/// CSS decides where it sits.
/// </remarks>
public class Drawer : ComponentBase
{
    /// <summary>The drawer's body. The header with its close button is rendered here, not by the caller.</summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>Whether the drawer is rendered open. Passing <c>false</c> yields a closed drawer.</summary>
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
        builder.AddAttribute(1, "class", "oui-drawer");
        // This markup mirrors Dialog line for line apart from the class. Keep the two in step so
        // shared CSS and close handling work for both.
        builder.AddAttribute(2, "id", Id);
        builder.AddAttribute(3, "aria-labelledby", Id + "-title");
        // As with Dialog, true emits a bare "open" and false omits the attribute.
        builder.AddAttribute(4, "open", Open);

        builder.OpenElement(5, "header");
        builder.OpenElement(6, "h2");
        builder.AddAttribute(7, "id", Id + "-title");
        builder.AddContent(8, Title);
        builder.CloseElement();
        // This uses the same data-oui-close hook as Dialog, with no Blazor handler attached here.
        builder.AddMarkupContent(9, "<button type=\"button\" class=\"oui-close\" data-oui-close aria-label=\"Close\">×</button>");
        builder.CloseElement();

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "body");
        builder.AddContent(12, ChildContent);
        builder.CloseElement();

        builder.CloseElement();
    }
}
