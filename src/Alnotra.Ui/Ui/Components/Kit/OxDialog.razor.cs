/*
 * Renders a native dialog element whose open attribute follows the Open parameter. It contains a
 * card with a header (optional tone icon, title, optional subtitle, close button), a body for
 * ChildContent and an optional footer. The Id parameter is the root for the title and subtitle
 * ids. The dialog's aria-labelledby and aria-describedby point back to those ids, so the
 * references match only while both are built from the same Id.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>
/// A centred modal dialog (native &lt;dialog&gt;) - card header (tone icon + title + close),
/// scrolling body, optional footer. Set Open to show it.
/// </summary>
public class OxDialog : ComponentBase
{
    [Parameter, EditorRequired]
    public string Id { get; set; } = "";

    [Parameter, EditorRequired]
    public string Title { get; set; } = "";

    [Parameter]
    public string? SubTitle { get; set; }

    [Parameter]
    public OxTone Tone { get; set; } = OxTone.Primary;

    /// <summary>Icon in the header tile.</summary>
    [Parameter]
    public string? Icon { get; set; }

    [Parameter]
    public DialogSize Size { get; set; } = DialogSize.Medium;

    /// <summary>Open state - set it true to show the dialog.</summary>
    [Parameter]
    public bool Open { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public RenderFragment? Footer { get; set; }

    [Parameter]
    public string? CssClass { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "dialog");
        // Size is lowercased to form the class, so DialogSize.Medium gives "size-medium". A null
        // CssClass just leaves a trailing space.
        builder.AddAttribute(1, "class", "oxd-dialog size-" + Size.ToString().ToLowerInvariant() + " " + CssClass);
        builder.AddAttribute(2, "id", Id);
        builder.AddAttribute(3, "aria-labelledby", Id + "-title");
        // Set only with a subtitle, because the matching "-sub" element is rendered only then;
        // null omits the attribute.
        builder.AddAttribute(4, "aria-describedby", SubTitle is null ? null : Id + "-sub");
        // With Open false the boolean attribute is omitted. data-ox-open mirrors the same state as
        // a separate attribute holding "true" or nothing.
        builder.AddAttribute(5, "open", Open);
        builder.AddAttribute(6, "data-ox-open", Open ? "true" : null);
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "ox-card oxd-panel");
        builder.OpenElement(9, "header");
        builder.AddAttribute(10, "class", "ox-card-header");
        if (Icon is not null)
        {
            builder.OpenElement(11, "span");
            // The tone class colours only this icon tile, so without an Icon the Tone parameter
            // has no visible effect in this component.
            builder.AddAttribute(12, "class", "ox-card-icon " + KitCss.Tone(Tone));
            builder.AddAttribute(13, "aria-hidden", "true");
            builder.OpenComponent<Icon>(14);
            builder.AddComponentParameter(15, "Name", Icon);
            builder.AddComponentParameter(16, "Size", 20);
            builder.CloseComponent();
            builder.CloseElement();
        }
        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "ox-card-heading");
        builder.OpenElement(19, "h2");
        builder.AddAttribute(20, "class", "ox-card-title");
        builder.AddAttribute(21, "id", Id + "-title");
        builder.AddContent(22, Title);
        builder.CloseElement();
        if (SubTitle is not null)
        {
            builder.OpenElement(23, "p");
            builder.AddAttribute(24, "class", "ox-card-sub");
            builder.AddAttribute(25, "id", Id + "-sub");
            builder.AddContent(26, SubTitle);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(27, "\n            ");
        builder.OpenElement(28, "button");
        builder.AddAttribute(29, "type", "button");
        builder.AddAttribute(30, "class", "ox-btn quiet oxb-icon-only oxd-close");
        builder.AddAttribute(31, "data-oui-close");
        // Added without a value, so it renders as a bare data-oui-close marker; the button has no
        // click handler of its own here.
        builder.AddAttribute(32, "aria-label", "Close");
        builder.OpenComponent<Icon>(33);
        builder.AddComponentParameter(34, "Name", "close");
        builder.AddComponentParameter(35, "Size", 18);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(36, "\n        ");
        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "ox-card-content oxd-body");
        builder.AddContent(39, ChildContent);
        builder.CloseElement();
        // The footer element, with its end-aligned classes, is left out entirely when no Footer
        // fragment is given.
        if (Footer is not null)
        {
            builder.OpenElement(40, "footer");
            builder.AddAttribute(41, "class", "ox-card-footer align-end oxd-footer");
            builder.AddContent(42, Footer);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }
}
