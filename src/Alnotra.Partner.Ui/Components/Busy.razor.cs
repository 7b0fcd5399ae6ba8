using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Alnotra.Ui.Components;
using Alnotra.Ui.Components.Kit;

namespace Alnotra.Partner.Ui.Components;

/// <summary>
/// The body of a partner page while it loads: a spinner until the first load is done, the
/// problem with a retry when it failed, and the page's own content after that.
/// </summary>
public class Busy : ComponentBase
{
    /// <summary>
    /// True once the content has been shown. A later reload keeps it on screen, so what a form
    /// inside it says (a save's notice) stays in view.
    /// </summary>
    private bool shown;

    [Parameter] public bool Loading { get; set; }
    /// <summary>
    /// A failed load. Before the first content it wins over the content, so a page never shows a
    /// half-empty list as if it were all there is; after that it shows above the content.
    /// </summary>
    [Parameter] public Exception? Error { get; set; }
    [Parameter] public EventCallback OnRetry { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Loading && !shown)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "pa-loading");
            builder.OpenComponent<OxSpinner>(2);
            builder.AddComponentParameter(3, "Label", "Loading…");
            builder.CloseComponent();
            builder.CloseElement();
            return;
        }

        if (Error is not null)
        {
            builder.OpenComponent<ScreenProblem>(4);
            builder.AddComponentParameter(5, "Error", Error);
            builder.AddComponentParameter(6, "OnRetry", OnRetry);
            builder.CloseComponent();
            if (!shown) return;
        }

        builder.AddContent(7, ChildContent);
        shown = true;
    }
}
