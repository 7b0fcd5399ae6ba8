using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components;

/// <summary>
/// A status as a chip: the same value, always the same colour. The tone comes
/// from <see cref="StatusTones"/> unless one is given.
/// </summary>
public class StatusChip : ComponentBase
{
    [Parameter] public string? Status { get; set; }

    /// <summary>Overrides the displayed word; otherwise it is the status, tidied.</summary>
    [Parameter] public string? Text { get; set; }

    /// <summary>Overrides the vocabulary, for words the console cannot know.</summary>
    [Parameter] public Tone? Tone { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        // An explicit Tone wins over the lookup, so one status word keeps the same colour unless a
        // caller overrides it.
        builder.AddAttribute(1, "class", "oui-chip " + StatusTones.CssClass(Tone ?? StatusTones.For(Status)));
        // Text replaces only the word; the colour still follows Status or Tone.
        builder.AddContent(2, Text ?? Formats.Words(Status));
        builder.CloseElement();
    }
}
