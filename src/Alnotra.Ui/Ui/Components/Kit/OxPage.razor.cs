/*
 * Builds the page frame as one root div. It holds an optional breadcrumb nav, then a header with a
 * back link, a tone-coloured icon, a text block and actions, then optional nav and toolbar strips,
 * and finally the body. The header, its h1 and the body div are always emitted; every other region
 * appears only when its parameter is non-null. Text regions accept a plain string, a fragment or
 * both, and render the string first. Attributes the caller passes without a matching parameter are
 * spread onto the root div.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

#nullable disable

namespace Alnotra.Ui.Components.Kit;

/*
 * OxPage
 * The kit's page shell: optional breadcrumb slot above a canonical
 * header — back link + icon + eyebrow + title + subtitle + action buttons — then
 * optional nav and toolbar strips and a body.
 */
public class OxPage : ComponentBase
{
    // ---- Identity + content ---------------------------------------------
    [Parameter] public string Title { get; set; }

    [Parameter] public RenderFragment TitleContent { get; set; }

    [Parameter] public string SubTitle { get; set; }

    [Parameter] public RenderFragment SubTitleContent { get; set; }

    [Parameter] public string Eyebrow { get; set; }

    [Parameter] public RenderFragment EyebrowContent { get; set; }

    [Parameter] public string Icon { get; set; }

    /// <summary>
    /// Tone only colours the header icon, so it has no effect without Icon.
    /// </summary>
    [Parameter] public OxTone Tone { get; set; } = OxTone.Primary;

    // ---- Back + structural regions --------------------------------------
    [Parameter] public string Back { get; set; }

    [Parameter] public string BackText { get; set; }

    [Parameter] public RenderFragment Crumbs { get; set; }

    [Parameter] public RenderFragment Actions { get; set; }

    [Parameter] public RenderFragment Nav { get; set; }

    [Parameter] public RenderFragment Toolbar { get; set; }

    [Parameter] public RenderFragment ChildContent { get; set; }

    // ---- Layout --------------------------------------------------------
    [Parameter] public bool Compact { get; set; }

    [Parameter] public string CssClass { get; set; }

    [Parameter(CaptureUnmatchedValues = true)]
    public IReadOnlyDictionary<string, object> Attributes { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // A null CssClass concatenates as an empty string, which leaves just oxk-page.
        builder.AddAttribute(1, "class", "oxk-page " + CssClass);
        // These attributes are spread after class, so a captured attribute with the same name
        // takes precedence over the built class.
        builder.AddMultipleAttributes(2, Attributes);

        if (Crumbs != null)
        {
            builder.OpenElement(3, "nav");
            builder.AddAttribute(4, "class", "oui-crumbs");
            builder.AddAttribute(5, "aria-label", "Breadcrumb");
            builder.AddContent(6, Crumbs);
            builder.CloseElement();
        }

        builder.OpenElement(7, "header");
        // Compact only adds the compact class to the header; the rest of the page markup is
        // unchanged.
        builder.AddAttribute(8, "class", "oxk-head " + (Compact ? "compact" : ""));

        if (Back != null)
        {
            // The link holds only a chevron icon, so backText serves as both its accessible name
            // and its tooltip; it defaults to Back when BackText is null.
            var backText = BackText ?? "Back";
            builder.OpenElement(9, "a");
            builder.AddAttribute(10, "class", "oxk-back");
            builder.AddAttribute(11, "href", Back);
            builder.AddAttribute(12, "aria-label", backText);
            builder.AddAttribute(13, "title", backText);
            builder.OpenComponent<Icon>(14);
            builder.AddComponentParameter(15, "Name", "chevron-left");
            builder.AddComponentParameter(16, "Size", 20);
            builder.CloseComponent();
            builder.CloseElement();
        }

        if (Icon != null)
        {
            builder.OpenElement(17, "span");
            builder.AddAttribute(18, "class", "oxk-head-icon " + KitCss.Tone(Tone));
            builder.AddAttribute(19, "aria-hidden", "true");
            builder.OpenComponent<Icon>(20);
            builder.AddComponentParameter(21, "Name", Icon);
            builder.AddComponentParameter(22, "Size", 22);
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "oxk-head-text");
        // Either the string or the fragment alone is enough to emit the eyebrow, and both render
        // side by side when both are set.
        if (Eyebrow != null || EyebrowContent != null)
        {
            builder.OpenElement(25, "span");
            builder.AddAttribute(26, "class", "oxk-eyebrow");
            builder.AddContent(27, Eyebrow);
            builder.AddContent(28, EyebrowContent);
            builder.CloseElement();
        }
        // The h1 is always rendered, even when Title and TitleContent are both null, so the header
        // always has a heading element, possibly an empty one.
        builder.OpenElement(29, "h1");
        builder.AddContent(30, Title);
        builder.AddContent(31, TitleContent);
        builder.CloseElement();
        if (SubTitle != null || SubTitleContent != null)
        {
            builder.OpenElement(32, "p");
            builder.AddAttribute(33, "class", "oxk-sub");
            builder.AddContent(34, SubTitle);
            builder.AddContent(35, SubTitleContent);
            builder.CloseElement();
        }
        builder.CloseElement();

        if (Actions != null)
        {
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "oxk-actions");
            builder.AddContent(38, Actions);
            builder.CloseElement();
        }
        // The header closes here, so nav, toolbar and body are siblings of the header inside the
        // root div rather than part of it.
        builder.CloseElement();

        if (Nav != null)
        {
            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "oxk-nav");
            builder.AddContent(41, Nav);
            builder.CloseElement();
        }

        if (Toolbar != null)
        {
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "oxk-toolbar");
            builder.AddContent(44, Toolbar);
            builder.CloseElement();
        }

        // The body div is always emitted, even when there is no ChildContent.
        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", "oxk-body");
        builder.AddContent(47, ChildContent);
        builder.CloseElement();

        builder.CloseElement();
    }
}
