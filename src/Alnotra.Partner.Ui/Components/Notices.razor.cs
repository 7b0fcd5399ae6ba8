using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Alnotra.Ui.Components.Kit;

namespace Alnotra.Partner.Ui.Components;

/// <summary>
/// What the last press did, next to where it was pressed: the problem it hit, or the line saying
/// it is done. Nothing is drawn when there is neither.
/// </summary>
public class Notices : ComponentBase
{
    [Parameter] public string? Problem { get; set; }
    [Parameter] public string? Notice { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Problem is not null)
        {
            builder.OpenComponent<OxMessage>(0);
            builder.AddComponentParameter(1, "Severity", Severity.Error);
            builder.AddComponentParameter(2, "Dense", true);
            builder.AddComponentParameter(3, "Text", Problem);
            builder.CloseComponent();
        }

        if (Notice is not null)
        {
            builder.OpenComponent<OxMessage>(4);
            builder.AddComponentParameter(5, "Severity", Severity.Success);
            builder.AddComponentParameter(6, "Dense", true);
            builder.AddComponentParameter(7, "Text", Notice);
            builder.CloseComponent();
        }
    }
}
