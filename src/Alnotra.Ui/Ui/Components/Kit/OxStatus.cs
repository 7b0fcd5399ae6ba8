/*
 * Renders a status value as a small dotted OxChip. Unless Text is given, the label comes from
 * Formats.Words(Value). Unless Tone is given, the tone comes from mapping Value through
 * StatusTones.For and KitCss.FromStatus.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

public class OxStatus : ComponentBase
{
  [Parameter] public string? Value { get; set; }
  [Parameter] public string? Text { get; set; }
  [Parameter] public OxTone? Tone { get; set; }
  [Parameter] public bool Small { get; set; } = true;
  [Parameter] public string? Tooltip { get; set; }
  [Parameter] public string? CssClass { get; set; }

  protected override void BuildRenderTree(RenderTreeBuilder __builder)
  {
    __builder.OpenComponent<OxChip>(0);
    __builder.AddComponentParameter(1, "Text", Text ?? Formats.Words(Value));
    // Tone is nullable so that an explicit OxTone, including the enum's default member, can
    // override the status-derived tone.
    __builder.AddComponentParameter(2, "Tone", Tone ?? KitCss.FromStatus(StatusTones.For(Value)));
    __builder.AddComponentParameter(3, "Small", Small);
    __builder.AddComponentParameter(4, "CssClass", "oxk-status dot " + CssClass);
    __builder.AddComponentParameter(5, "Tooltip", Tooltip);
    __builder.CloseComponent();
  }
}
