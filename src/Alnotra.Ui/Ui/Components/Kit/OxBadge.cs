using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>
/// A small status pill / dot / count bubble — an ON/OFF state, a flag, a record count.
/// A <c>&lt;span&gt;</c>: purely visual.
/// </summary>
public class OxBadge : ComponentBase
{
    /// <summary>Label text.</summary>
    [Parameter] public string? Text { get; set; }
    /// <summary>Colour role.</summary>
    [Parameter] public Severity Severity { get; set; } = Severity.Primary;
    /// <summary>Shape variant — <c>Pill</c>, <c>Circle</c>, or <c>Dot</c> (no text).</summary>
    [Parameter] public BadgeShape Shape { get; set; }
    /// <summary>Translucent tinted fill instead of the solid one.</summary>
    [Parameter] public bool Soft { get; set; }
    /// <summary>Accessible name override — for <c>Dot</c> (and any purely-visual badge) the text is empty, so say what it means.</summary>
    [Parameter] public string? Label { get; set; }
    [Parameter] public string? CssClass { get; set; }

    /// <summary>
    /// Any shape outside these three adds no shape class.
    /// </summary>
    string ShapeCss => Shape switch { BadgeShape.Pill => "shape-pill", BadgeShape.Circle => "shape-circle", BadgeShape.Dot => "shape-dot", _ => "" };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", $"oxbadge {KitCss.Sev(Severity)} {(Soft ? "soft" : "")} {ShapeCss} {CssClass}");
        // A null Label drops the attribute. A Dot with no Text then has no name, so callers should
        // pass Label for it.
        builder.AddAttribute(2, "aria-label", Label);
        builder.AddContent(3, Text);
        builder.CloseElement();
    }
}
