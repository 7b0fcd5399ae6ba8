using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>One label/value detail cell, for use inside an <see cref="OxDetails"/> grid.</summary>
public class OxDetail : ComponentBase
{
    [Parameter, EditorRequired]
    public string Label { get; set; } = string.Empty;

    /// <summary>Plain value. Or use child content for anything fancier (chips, icons).</summary>
    [Parameter]
    public string? Value { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public string? Icon { get; set; }

    /// <summary>Span both columns.</summary>
    [Parameter]
    public bool Wide { get; set; }

    /// <summary>Emphasise the value (e.g. a reference no).</summary>
    [Parameter]
    public bool Strong { get; set; }

    /// <summary>Right-align the value (totals).</summary>
    [Parameter]
    public bool Numeric { get; set; }

    /// <summary>Monospace the value (IDs, hashes).</summary>
    [Parameter]
    public bool Mono { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "oxk-detail " + (Wide ? "wide" : ""));
        builder.OpenElement(2, "dt");
        if (Icon is not null)
        {
            builder.OpenComponent<Icon>(3);
            builder.AddComponentParameter(4, "Name", Icon);
            builder.AddComponentParameter(5, "Size", 15);
            builder.CloseComponent();
        }
        // Label is EditorRequired, but that isn't enforced at runtime; an empty label yields an
        // empty dt.
        builder.AddContent(6, Label);
        builder.CloseElement();
        builder.AddMarkupContent(7, "\n    ");
        builder.OpenElement(8, "dd");
        // Flags combine freely, e.g. Strong with Mono gives "strong  mono"; unset flags just leave
        // spaces.
        builder.AddAttribute(9, "class", (Strong ? "strong" : "") + " " + (Numeric ? "num" : "") + " " + (Mono ? "mono" : ""));
        // ChildContent wins over Value when both are set, and Value is then ignored.
        if (ChildContent is not null)
        {
            builder.AddContent(10, ChildContent);
        }
        else if (string.IsNullOrWhiteSpace(Value))
        {
            // A null, empty or whitespace-only Value shows a muted dash so an empty field still
            // has a placeholder.
            builder.AddMarkupContent(11, "<span class=\"muted\">—</span>");
        }
        else
        {
            builder.AddContent(12, Value);
        }
        builder.CloseElement();
        builder.CloseElement();
    }
}
