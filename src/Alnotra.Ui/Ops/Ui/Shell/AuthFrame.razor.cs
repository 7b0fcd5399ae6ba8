using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Alnotra.Ops.Client;
using Alnotra.Ui.Components;

namespace Alnotra.Ops.Ui.Shell;

/// <summary>
/// The centered frame of every auth page, Alnotra Ops presets on Alnotra UI: the backdrop, the
/// brand block, a card, the trust line and the footer.
/// </summary>
public class AuthFrame : ComponentBase
{
    /// <summary>The auth controls.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>Extends the footer, separated by a dot: recovery and help links.</summary>
    [Parameter] public RenderFragment? Footer { get; set; }

    /// <summary>Adds the wide modifier to the card.</summary>
    [Parameter] public bool Wide { get; set; }

    /// <summary>App identity, from composition: the app name in the brand block and the trust line.</summary>
    [Inject] private OpsAppOptions AppOptions { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "op-auth");
        // The backdrop comes first and sits beside main, not inside it.
        builder.OpenComponent<Backdrop>(2);
        builder.CloseComponent();

        builder.OpenElement(3, "main");
        builder.AddAttribute(4, "class", "op-auth-main");
        // tabindex -1 lets script move focus to main (the oui-main target) while keeping it out of
        // the Tab order.
        builder.AddAttribute(5, "id", "oui-main");
        builder.AddAttribute(6, "tabindex", "-1");

        builder.OpenElement(7, "div");
        // When Wide is set, "wide" follows the two card classes.
        builder.AddAttribute(8, "class", "op-auth-card oui-auth-card " + (Wide ? "wide" : ""));
        builder.OpenElement(9, "p");
        builder.AddAttribute(10, "class", "op-auth-brand");
        // Raw markup is not HTML-encoded. AppName next to it goes through AddContent and is
        // encoded.
        builder.AddMarkupContent(11, "<img src=\"_content/Alnotra.Ui/brand/alnotra-logo-reverse.svg\" alt=\"Contoso Cloud\">");
        builder.OpenElement(12, "span");
        builder.AddContent(13, AppOptions.AppName);
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "op-auth-body");
        builder.AddContent(16, ChildContent);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(17, "p");
        builder.AddAttribute(18, "class", "op-auth-trust");
        builder.OpenComponent<Icon>(19);
        builder.AddComponentParameter(20, "Name", "lock");
        builder.AddComponentParameter(21, "Size", 14);
        builder.CloseComponent();
        // This literal space keeps the lock icon apart from the trust text.
        builder.AddContent(22, " ");
        builder.AddContent(23, AppOptions.TrustLine);
        builder.CloseElement();

        builder.OpenElement(24, "footer");
        builder.AddAttribute(25, "class", "op-auth-foot");
        builder.AddMarkupContent(26, "<span>Contoso Cloud Platform</span>");
        // The separator dot appears only when there is footer content to separate. aria-hidden
        // keeps screen readers from announcing it.
        if (Footer != null)
        {
            builder.AddMarkupContent(27, "<span aria-hidden=\"true\">·</span>");
            builder.AddContent(28, Footer);
        }
        builder.CloseElement();

        // Closes main, then the op-auth wrapper.
        builder.CloseElement();
        builder.CloseElement();
    }
}
