/*
 * Draws placeholder loading shapes marked aria-hidden. Lines above 1 produce a stack of text bars;
 * otherwise a single bar is drawn using Shape, Width and Height.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

public class OxSkeleton : ComponentBase
{
  [Parameter] public string Shape { get; set; } = "text";
  [Parameter] public string Width { get; set; } = "100%";
  [Parameter] public string? Height { get; set; }
  [Parameter] public int Lines { get; set; } = 1;
  [Parameter] public string? CssClass { get; set; }

  protected override void BuildRenderTree(RenderTreeBuilder __builder)
  {
    if (Lines > 1)
    {
      __builder.OpenElement(0, "span");
      __builder.AddAttribute(1, "class", "oxsk-lines " + CssClass);
      __builder.AddAttribute(2, "aria-hidden", "true");
      for (int i = 0; i < Lines; i++)
      {
        __builder.OpenElement(3, "span");
        __builder.AddAttribute(4, "class", "oxsk text fx-wave");
        __builder.AddAttribute(5, "style", "width:" + (i == Lines - 1 ? "60%" : "100%"));
        __builder.CloseElement();
      }
      __builder.CloseElement();
      return;
    }
    __builder.OpenElement(6, "span");
    __builder.AddAttribute(7, "class", $"oxsk {Shape} fx-wave {CssClass}");
    // A null Height leaves "height:" empty in the style, so the CSS height declaration has no
    // value.
    __builder.AddAttribute(8, "style", $"width:{Width};height:{Height}");
    __builder.AddAttribute(9, "aria-hidden", "true");
    __builder.CloseElement();
  }
}
