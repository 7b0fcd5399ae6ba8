/*
 * Renders an inline loading indicator: a spinner span coloured by Severity and sized by Size,
 * inside a status-role wrapper. A visible Label is shown when one is given, and a
 * screen-reader-only "Loading" text otherwise.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

public class OxSpinner : ComponentBase
{
  [Parameter] public string? Label { get; set; }
  [Parameter] public ControlSize Size { get; set; } = ControlSize.Medium;
  [Parameter] public Severity Severity { get; set; } = Severity.Primary;
  [Parameter] public string? CssClass { get; set; }

  protected override void BuildRenderTree(RenderTreeBuilder __builder)
  {
    __builder.OpenElement(0, "span");
    __builder.AddAttribute(1, "class", "oxspin-inline " + CssClass);
    // The status role makes assistive technology announce the wrapper's text, which is why one of
    // the two text spans below is always present.
    __builder.AddAttribute(2, "role", "status");

    __builder.OpenElement(3, "span");
    // The enum name is lower-cased into the size class, so ControlSize.Medium becomes
    // "size-medium".
    __builder.AddAttribute(4, "class", $"oxspin {KitCss.Sev(Severity)} size-{Size.ToString().ToLowerInvariant()}");
    __builder.AddAttribute(5, "aria-hidden", "true");
    __builder.CloseElement();

    if (Label is not null)
    {
      __builder.OpenElement(6, "span");
      __builder.AddAttribute(7, "class", "oxspin-label");
      __builder.AddContent(8, Label);
      __builder.CloseElement();
    }
    else
    {
      __builder.AddMarkupContent(9, "<span class=\"oui-sr\">Loading</span>");
    }
    __builder.CloseElement();
  }
}
