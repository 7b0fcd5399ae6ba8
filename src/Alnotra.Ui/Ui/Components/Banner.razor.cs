using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components;

/// <summary>An inline notice that sits above page content — an alert, an offline mode, a deprecation.</summary>
/// <remarks>
/// This stays until the page decides otherwise. The <see cref="Tone" />-to-icon mapping is fixed so
/// every banner in the suite reads the same way at a glance. A <see cref="Alnotra.Ui.Tone.Bad" /> banner
/// is announced as an alert, every other tone as a status.
/// </remarks>
public class Banner : ComponentBase
{
    /// <summary>What the notice says. Markup is allowed; keep it to a sentence or two.</summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>How loudly to report it. Defaults to <see cref="Alnotra.Ui.Tone.Info" />.</summary>
    [Parameter]
    public Tone Tone { get; set; } = Tone.Info;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "oui-banner " + StatusTones.CssClass(Tone));
        // Only Tone.Bad interrupts as an alert. Ok, Warn, Info and any other value are announced
        // as a polite status.
        builder.AddAttribute(2, "role", Tone == Tone.Bad ? "alert" : "status");
        builder.OpenComponent<Icon>(3);
        // Any tone not named in IconName, Info included, falls through to "info".
        builder.AddComponentParameter(4, "Name", IconName);
        builder.AddComponentParameter(5, "Size", 18);
        builder.CloseComponent();
        builder.OpenElement(6, "div");
        // A null ChildContent still renders an empty inner div, so the icon keeps its layout.
        builder.AddContent(7, ChildContent);
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>The icon matching <see cref="Tone" />.</summary>
    private string IconName => Tone switch
    {
        Tone.Ok => "check-circle",
        Tone.Warn => "alert",
        Tone.Bad => "x-circle",
        _ => "info",
    };
}
