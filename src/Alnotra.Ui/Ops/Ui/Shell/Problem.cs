/*
 * Wraps the shared kit message as a dense error notice and passes the caller's text through
 * unchanged, so a possibly empty error string can be bound to it directly.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Ox = Alnotra.Ui.Components.Kit;

namespace Alnotra.Ops.Ui.Shell;

// An inline error notice; renders nothing when there is no text.
public class Problem : ComponentBase
{
    [Parameter] public string? Text { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A string of only spaces counts as no text, so it leaves no empty box behind.
        if (!string.IsNullOrWhiteSpace(Text))
        {
            builder.OpenComponent<Ox.OxMessage>(0);
            builder.AddComponentParameter(1, "Severity", Ox.Severity.Error);
            builder.AddComponentParameter(2, "Text", Text);
            builder.AddComponentParameter(3, "Dense", true);
            builder.AddComponentParameter(4, "CssClass", "alert error");
            builder.CloseComponent();
        }
    }
}
