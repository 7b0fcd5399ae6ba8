/*
 * Wraps stat cards in a grid container; a Columns value of exactly 3 adds the cols-3 class, and
 * any other value, including the default 0, adds nothing.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

public class OxStats : ComponentBase
{
  [Parameter] public RenderFragment? ChildContent { get; set; }
  [Parameter] public int Columns { get; set; }
  [Parameter] public string? CssClass { get; set; }

  protected override void BuildRenderTree(RenderTreeBuilder __builder)
  {
    __builder.OpenElement(0, "div");
    __builder.AddAttribute(1, "class", $"oxk-stats {(Columns == 3 ? "cols-3" : "")} {CssClass}");
    __builder.AddContent(2, ChildContent);
    __builder.CloseElement();
  }
}
