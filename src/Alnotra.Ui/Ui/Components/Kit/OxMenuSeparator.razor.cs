/*
 * Emits one fixed, parameterless separator element as raw markup that never changes between
 * renders.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>A divider between groups of <see cref="OxMenuItem"/>s.</summary>
public class OxMenuSeparator : ComponentBase
{
    /// <summary>
    /// The whole output is one constant markup frame at sequence 0.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
        => builder.AddMarkupContent(0, """<div class="oxm-sep" role="separator"></div>""");
}
