using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>
/// A label/value "details" grid - the default for a read-only record view, in
/// 2 columns (label beside value) or 1.
/// </summary>
/// <example>
/// &lt;OxDetails&gt;
///     &lt;OxDetail Label="Reference" Value="@p.ReferenceNo" Strong Mono /&gt;
/// &lt;/OxDetails&gt;
/// </example>
public class OxDetails : ComponentBase
{
    /// <summary>1 or 2 - columns of label/value pairs.</summary>
    [Parameter]
    public int Columns { get; set; } = 2;

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public string? CssClass { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "dl");
        // Columns is not range-checked and becomes the class suffix as is; Columns=2 with no
        // CssClass gives "oxk-details cols-2 ".
        builder.AddAttribute(1, "class", "oxk-details cols-" + Columns.ToString() + " " + CssClass);
        builder.AddContent(2, ChildContent);
        builder.CloseElement();
    }
}
