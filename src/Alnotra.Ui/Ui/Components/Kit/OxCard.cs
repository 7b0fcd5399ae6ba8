/*
 * Renders a card whose body comes from one fragment, Inner, so the anchor root and the article
 * root show the same header, content and footer. BuildRenderTree picks the root from Href and then
 * adds Inner as its content. Inner emits each section only when its parameters are set: a header
 * for Title, Icon or HeaderActions, a content div for ChildContent, and a footer for Footer.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>
/// A padded, bordered surface with an optional icon badge + title + sub-title header,
/// header actions and a footer. Renders an <c>&lt;a&gt;</c> root when <see cref="Href"/> is set;
/// otherwise an <c>&lt;article&gt;</c> that accepts splatted attributes.
/// </summary>
public class OxCard : ComponentBase
{
    /// <summary>Heading.</summary>
    [Parameter] public string? Title { get; set; }
    /// <summary>Smaller line under the heading.</summary>
    [Parameter] public string? SubTitle { get; set; }
    /// <summary>Icon shown in a tinted square left of the title.</summary>
    [Parameter] public string? Icon { get; set; }
    /// <summary>Icon tint; default Primary.</summary>
    [Parameter] public OxTone Tone { get; set; } = OxTone.Primary;
    /// <summary>
    /// Placed in the header after the heading div; setting it alone is enough to render the header.
    /// </summary>
    [Parameter] public RenderFragment? HeaderActions { get; set; }
    /// <summary>Card content.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }
    /// <summary>
    /// When set, rendered in a footer element whose alignment comes from FooterAlign.
    /// </summary>
    [Parameter] public RenderFragment? Footer { get; set; }
    /// <summary>Footer alignment — "start"/"center"/"end" (default) / "between".</summary>
    [Parameter] public string FooterAlign { get; set; } = "end";
    /// <summary>Optional link target — renders an anchor root.</summary>
    [Parameter] public string? Href { get; set; }
    /// <summary>
    /// Appended after the base classes on either root.
    /// </summary>
    [Parameter] public string? CssClass { get; set; }
    /// <summary>Any other attribute (e.g. <c>@onclick</c>) is splatted onto the card.</summary>
    [Parameter(CaptureUnmatchedValues = true)] public IReadOnlyDictionary<string, object>? Attributes { get; set; }

    RenderFragment Inner => builder =>
    {
        // SubTitle is not part of this test, so a sub-title with no title, icon or actions is
        // never rendered.
        if (Title is not null || Icon is not null || HeaderActions is not null)
        {
            builder.OpenElement(8, "header");
            builder.AddAttribute(9, "class", "ox-card-header");
            if (Icon is not null)
            {
                builder.OpenElement(10, "span");
                builder.AddAttribute(11, "class", $"ox-card-icon {KitCss.Tone(Tone)}");
                // Keeps the decorative icon out of the accessible name.
                builder.AddAttribute(12, "aria-hidden", "true");
                builder.OpenComponent<Icon>(13);
                builder.AddComponentParameter(14, "Name", Icon);
                builder.AddComponentParameter(15, "Size", 20);
                builder.CloseComponent();
                builder.CloseElement();
            }
            // The heading div is emitted even when only Icon or HeaderActions are set, so
            // HeaderActions always follows it.
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "ox-card-heading");
            if (Title is not null)
            {
                builder.OpenElement(18, "h3");
                builder.AddAttribute(19, "class", "ox-card-title");
                builder.AddContent(20, Title);
                builder.CloseElement();
            }
            if (SubTitle is not null)
            {
                builder.OpenElement(21, "p");
                builder.AddAttribute(22, "class", "ox-card-sub");
                builder.AddContent(23, SubTitle);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddContent(25, HeaderActions);
            builder.CloseElement();
        }
        if (ChildContent is not null)
        {
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "ox-card-content");
            builder.AddContent(28, ChildContent);
            builder.CloseElement();
        }
        if (Footer is not null)
        {
            builder.OpenElement(29, "footer");
            // FooterAlign goes into the class unchanged, so the default gives "align-end".
            builder.AddAttribute(30, "class", $"ox-card-footer align-{FooterAlign}");
            builder.AddContent(31, Footer);
            builder.CloseElement();
        }
    };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Any non-null Href, including an empty string, picks the anchor root with the extra
        // clickable class.
        if (Href is not null)
        {
            builder.OpenElement(0, "a");
            builder.AddAttribute(1, "class", $"ox-card clickable {CssClass}");
            builder.AddAttribute(2, "href", Href);
            builder.AddContent(3, Inner);
            builder.CloseElement();
            return;
        }
        builder.OpenElement(4, "article");
        builder.AddAttribute(5, "class", $"ox-card {CssClass}");
        // Only this root splats Attributes, and because the splat follows the class attribute, a
        // captured class value replaces the card's own classes.
        builder.AddMultipleAttributes(6, Attributes);
        builder.AddContent(7, Inner);
        builder.CloseElement();
    }
}
