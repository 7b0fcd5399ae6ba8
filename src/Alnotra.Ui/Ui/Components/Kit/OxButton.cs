using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>
/// A button — rendered as an anchor when <see cref="Href"/> is set (so prefetch and middle-click work).
/// Variants map to the kit's variant × size scale;
/// <see cref="Icon"/> + <see cref="Text"/> or <see cref="Icon"/>-only render the icon forms.
/// </summary>
public class OxButton : ComponentBase
{
    /// <summary>Visible label. Combine with <see cref="Icon"/> for the trailing/leading form.</summary>
    [Parameter] public string? Text { get; set; }
    /// <summary>Extra label content — e.g. an <c>&lt;InputFile&gt;</c> picker for upload buttons.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }
    /// <summary>Icon name.</summary>
    [Parameter] public string? Icon { get; set; }
    /// <summary>Icon slot — <c>Right</c> (trailing), <c>Left</c> (leading) or <c>Top</c> (stacked).</summary>
    [Parameter] public IconPosition IconPosition { get; set; }
    /// <summary>Visual variant. Default <c>Secondary</c>.</summary>
    [Parameter] public ButtonVariant Variant { get; set; } = ButtonVariant.Secondary;
    /// <summary>Control height.</summary>
    [Parameter] public ButtonSize Size { get; set; } = ButtonSize.Medium;
    /// <summary>Pill / round corners.</summary>
    [Parameter] public bool Round { get; set; }
    /// <summary><c>&lt;button type=…&gt;</c> — <c>button</c> (default, never submits) | <c>submit</c> | <c>reset</c>. Ignored when <see cref="Href"/> renders an anchor.</summary>
    [Parameter] public string Type { get; set; } = "button";
    /// <summary>Stretch to the parent's full width.</summary>
    [Parameter] public bool Block { get; set; }
    [Parameter] public bool Disabled { get; set; }
    /// <summary>Renders an anchor for pages (middle-click / prefetch). Omit for command buttons.</summary>
    [Parameter] public string? Href { get; set; }
    /// <summary>Anchor <c>target</c> — e.g. <c>"_blank"</c> opens a new tab (then <c>rel="noopener"</c> is stamped for you).</summary>
    [Parameter] public string? Target { get; set; }
    [Parameter] public string? CssClass { get; set; }
    /// <summary>Any other attribute is splatted onto the anchor or button.</summary>
    [Parameter(CaptureUnmatchedValues = true)] public IReadOnlyDictionary<string, object>? Attributes { get; set; }
    /// <summary>Form field name — when set, the button's value is posted with the enclosing form.</summary>
    [Parameter] public string? Name { get; set; }
    /// <summary>Posted value when <see cref="Name"/> is set (a <c>&lt;button&gt;</c> submits its own <c>value</c>).</summary>
    [Parameter] public string? Value { get; set; }
    /// <summary>Associate this button with a form by id, as the native <c>form</c> attribute.</summary>
    [Parameter] public string? Form { get; set; }
    /// <summary>Stamped straight through as the native <c>formaction</c> attribute.</summary>
    [Parameter] public string? FormAction { get; set; }
    /// <summary>Native <c>formnovalidate</c> — this submit skips the target form's built-in constraint check. Stamped only when true.</summary>
    [Parameter] public bool FormNoValidate { get; set; }
    /// <summary>
    /// The id of a dialog this button's click opens — stamps <c>data-oui-open</c>. The button's
    /// <c>type</c> is then forced to <c>button</c> so a form isn't submitted instead.
    /// Pair with <c>&lt;OxDialog Id="…"&gt;</c>.
    /// </summary>
    [Parameter] public string? OpenDialog { get; set; }

    /// <summary>
    /// The order is kit classes, then the stacked modifier, then caller classes last.
    /// </summary>
    string Css => KitCss.Button(Variant, Size, Round, IconOnly, Block) + (IconPosition == IconPosition.Top ? " oxb-stacked" : "") + (CssClass == null ? "" : " " + CssClass);

    /// <summary>
    /// Icon-only means the icon has no Text or ChildContent beside it. Only then does Tooltip
    /// double as the aria-label.
    /// </summary>
    bool IconOnly => Icon != null && Text == null && ChildContent == null;

    /// <summary>Tooltip shown on hover. For an icon-only button this also becomes the accessible label.</summary>
    [Parameter] public string? Tooltip { get; set; }

    /// <summary>
    /// Buttons with visible text are named by that text, so aria-label stays null and is omitted.
    /// </summary>
    string? Label => IconOnly ? Tooltip : null;
    string? Tip => Tooltip;

    /// <summary>
    /// The label content — leading icon (if any) → text → <see cref="ChildContent"/> → trailing icon (if any),
    /// switched by <see cref="IconPosition"/>. Rendered into both the anchor and button branches.
    /// </summary>
    RenderFragment Inner => builder =>
    {
        // Every position except Right leads with the icon, so Left and Top render the same order.
        // Top differs only through the oxb-stacked class.
        if (Icon is not null && IconPosition != IconPosition.Right)
        {
            builder.OpenComponent<Icon>(24);
            builder.AddComponentParameter(25, "Name", Icon);
            builder.AddComponentParameter(26, "Size", KitCss.IconSize(Size));
            builder.CloseComponent();
        }

        if (Text is not null)
        {
            builder.OpenElement(27, "span");
            builder.AddAttribute(28, "class", "oxb-text");
            builder.AddContent(29, Text);
            builder.CloseElement();
        }

        // ChildContent sits after the text and before a trailing icon, for example a file picker
        // next to the label.
        builder.AddContent(30, ChildContent);

        if (Icon is not null && IconPosition == IconPosition.Right)
        {
            builder.OpenComponent<Icon>(31);
            builder.AddComponentParameter(32, "Name", Icon);
            builder.AddComponentParameter(33, "Size", KitCss.IconSize(Size));
            builder.CloseComponent();
        }
    };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A disabled link falls through to a disabled button, because an anchor has no disabled
        // state. Href is not rendered in that case.
        if (Href is not null && !Disabled)
        {
            builder.OpenElement(0, "a");
            // Splatted first, so the explicit attributes added after it override same-named
            // entries such as class or href.
            builder.AddMultipleAttributes(1, Attributes);
            builder.AddAttribute(2, "href", Href);
            builder.AddAttribute(3, "class", Css);
            builder.AddAttribute(4, "aria-label", Label);
            builder.AddAttribute(5, "data-tip", Tip);
            builder.AddAttribute(6, "target", Target);
            // rel is stamped only for exactly "_blank"; other targets get no rel.
            builder.AddAttribute(7, "rel", Target == "_blank" ? "noopener" : null);
            builder.AddAttribute(8, "data-oui-open", OpenDialog);
            builder.AddContent(9, Inner);
            builder.CloseElement();
            return;
        }
        builder.OpenElement(10, "button");
        builder.AddMultipleAttributes(11, Attributes);
        // This forces type button so a dialog opener inside a form never submits or resets it,
        // whatever Type says.
        builder.AddAttribute(12, "type", OpenDialog is not null ? "button" : Type);
        builder.AddAttribute(13, "class", Css);
        // Blazor renders a false boolean attribute by omitting it; true renders a bare disabled.
        // The same applies to formnovalidate below.
        builder.AddAttribute(14, "disabled", Disabled);
        builder.AddAttribute(15, "aria-label", Label);
        builder.AddAttribute(16, "data-tip", Tip);
        // Null Name, Value, Form or FormAction are omitted, so nothing is posted or redirected
        // unless set.
        builder.AddAttribute(17, "name", Name);
        builder.AddAttribute(18, "value", Value);
        builder.AddAttribute(19, "form", Form);
        builder.AddAttribute(20, "formaction", FormAction);
        builder.AddAttribute(21, "formnovalidate", FormNoValidate);
        builder.AddAttribute(22, "data-oui-open", OpenDialog);
        builder.AddContent(23, Inner);
        builder.CloseElement();
    }
}
