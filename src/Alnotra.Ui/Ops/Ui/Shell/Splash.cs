using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ops.Ui.Shell;

/// <summary>The Alnotra splash — the dark sky, the logo, a progress line.</summary>
///
/// <remarks>
/// <para>Shown while the app opens. It references no API and no authenticated state, so it can
/// render before either is available.</para>
/// </remarks>
public class Splash : ComponentBase
{
    /// <summary>The line under the logo.</summary>

    [Parameter] public string Text { get; set; } = "Opening Alnotra…";

    /// <inheritdoc/>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The outer div is a polite status region, so a screen reader announces a changed Text
        // without interrupting.
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "op-splash");
        __builder.AddAttribute(2, "role", "status");
        __builder.AddAttribute(3, "aria-live", "polite");

        __builder.OpenComponent<Backdrop>(4);
        __builder.CloseComponent();

        __builder.AddMarkupContent(5, "\n    ");
        __builder.OpenElement(6, "div");
        __builder.AddAttribute(7, "class", "op-splash-inner");
        __builder.AddMarkupContent(8, "<div class=\"op-splash-logo\"><img src=\"_content/Alnotra.Ui/brand/alnotra-logo-reverse.svg\" alt=\"Alnotra Services\"></div>\n        ");
        __builder.AddMarkupContent(9, "<p class=\"op-splash-tag\">Alnotra Ops · Admin · Console</p>\n        ");
        __builder.AddMarkupContent(10, "<div class=\"op-splash-bar\"><span></span></div>\n        ");
        // Only the note is built as an element, because Text is a parameter and AddContent encodes
        // it. The fixed lines above it are static markup.
        __builder.OpenElement(11, "p");
        __builder.AddAttribute(12, "class", "op-splash-note");
        __builder.AddContent(13, Text);
        __builder.CloseElement();
        __builder.CloseElement();

        __builder.CloseElement();
    }
}
