using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Alnotra.Controls;

namespace Alnotra.Ui.Components.Kit;

/// <summary>
/// One entry of an <see cref="OxMenu"/>. With <see cref="Href"/> it's a link (navigation); otherwise a form
/// <c>button</c> — give it a <see cref="Form"/> attribute (the id of an external <c>&lt;form method="post"&gt;</c>)
/// or a <see cref="FormAction"/>, plus the <c>name</c>(-Value) a controller acts on. In a plain form it submits that form.
/// </summary>
public class OxMenuItem : ComponentBase
{
    /// <summary>The entry label.</summary>
    [Parameter] public string? Text { get; set; }

    /// <summary>An optional leading icon.</summary>
    [Parameter] public string? Icon { get; set; }

    /// <summary>A link target; when set the item renders as an anchor (omit for a form button).</summary>
    [Parameter] public string? Href { get; set; }

    /// <summary>Custom markup placed after the label — a nested sub-section, a toggle…</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>Anchor <c>target</c> (e.g. "_blank").</summary>
    [Parameter] public string? Target { get; set; }

    /// <summary>The button's <c>form</c> attribute — the id of an external <c>&lt;form method="post"&gt;</c> elsewhere
    /// on the page; the browser submits this button's <c>name</c>(-Value) pair with it.</summary>
    [Parameter] public string? Form { get; set; }

    /// <summary>The button's <c>formaction</c> (unset ⇒ submits the enclosing form).</summary>
    [Parameter] public string? FormAction { get; set; }

    /// <summary>The button's <c>name</c>(-Value) — which the controller reads to know what was chosen.</summary>
    [Parameter] public string? Name { get; set; }

    /// <summary>The button's <c>value</c>.</summary>
    [Parameter] public string? Value { get; set; }

    /// <summary>Optional DEMO hook: a dialog id to open (<c>data-oui-open</c>) instead of submitting.</summary>
    [Parameter] public string? OpenDialog { get; set; }

    /// <summary>An optional small muted line under the label.</summary>
    [Parameter] public string? Hint { get; set; }

    /// <summary>Restyle as a destructive action (red).</summary>
    [Parameter] public bool Danger { get; set; }

    /// <summary>Disables the button.</summary>
    [Parameter] public bool Disabled { get; set; }

    /// <summary>The shared icon+label+hint inside both item forms.</summary>
    private RenderFragment Inner => b =>
    {
        // The icon slot is rendered even when Icon is null, so every item has the same three-part
        // structure.
        b.OpenElement(17, "span");
        b.AddAttribute(18, "class", "oxm-icon");
        b.AddAttribute(19, "aria-hidden", "true");
        if (Icon is not null)
        {
            b.OpenComponent<Icon>(20);
            b.AddComponentParameter(21, "Name", Icon);
            b.AddComponentParameter(22, "Size", 16);
            b.CloseComponent();
        }
        b.CloseElement();
        b.AddMarkupContent(23, "\n        ");
        b.OpenElement(24, "span");
        b.AddAttribute(25, "class", "oxm-text");
        b.AddContent(26, Text);
        // ChildContent sits inside the text span, directly after the label.
        b.AddContent(27, ChildContent);
        b.CloseElement();
        if (Hint is not null)
        {
            b.OpenElement(28, "small");
            b.AddAttribute(29, "class", "oxm-hint");
            b.AddContent(30, Hint);
            b.CloseElement();
        }
    };

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        // Any non-null Href, even an empty one, makes a link. Form, Name, Value, FormAction,
        // Disabled and OpenDialog are then ignored.
        if (Href is not null)
        {
            b.OpenElement(0, "a");
            // Danger false leaves a trailing space in the class list, which browsers ignore.
            b.AddAttribute(1, "class", "oxm-item " + (Danger ? "danger" : ""));
            b.AddAttribute(2, "role", "menuitem");
            b.AddAttribute(3, "href", Href);
            b.AddAttribute(4, "target", Target);
            b.AddContent(5, Inner); // children stay inside the <a>
            b.CloseElement();
        }
        else
        {
            b.OpenElement(6, "button");
            b.AddAttribute(7, "class", "oxm-item " + (Danger ? "danger" : ""));
            b.AddAttribute(8, "role", "menuitem");
            // With OpenDialog set, the type is "button" so a click cannot submit the enclosing
            // form. Otherwise it is a submit button.
            b.AddAttribute(9, "type", OpenDialog is not null ? "button" : "submit");
            // The form attribute lets the button submit a form elsewhere on the page. A null value
            // omits it, so the enclosing form is used.
            b.AddAttribute(10, "form", Form);
            b.AddAttribute(11, "name", Name);
            b.AddAttribute(12, "value", Value);
            // formaction replaces the form's action for this button only.
            b.AddAttribute(13, "formaction", FormAction);
            // Blazor omits a false boolean attribute and renders "disabled" only when true.
            b.AddAttribute(14, "disabled", Disabled);
            b.AddAttribute(15, "data-oui-open", OpenDialog);  // DEMO hook: open a dialog, don't submit
            b.AddContent(16, Inner); // children stay INSIDE the <button>
            b.CloseElement();
        }
    }
}
