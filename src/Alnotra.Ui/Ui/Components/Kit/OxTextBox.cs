using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>A single-line text field with affixes, character count, and a clear control. Also renders the searchbox, number, email/URL/phone, date, and time variants via Type. Two-way bindable via @bind-Value.</summary>
public class OxTextBox : OxInputBase
{
    /// <summary>The input type: text, search, number, email, url, tel, date, time. Defaults to text.</summary>
    [Parameter] public string Type { get; set; } = "text";

    /// <summary>The text.</summary>
    [Parameter] public string? Value { get; set; }

    /// <summary>Placeholder text.</summary>
    [Parameter] public string? Placeholder { get; set; }

    /// <summary>A built-in icon at the start, for example "search" or "calendar".</summary>
    [Parameter] public string? PrefixIcon { get; set; }

    /// <summary>A built-in icon at the end, before any clear control.</summary>
    [Parameter] public string? SuffixIcon { get; set; }

    /// <summary>Plain text at the start of the field, for example "https://".</summary>
    [Parameter] public string? Prefix { get; set; }

    /// <summary>Plain text at the end of the field.</summary>
    [Parameter] public string? Suffix { get; set; }

    /// <summary>Show a clear control while the field holds text.</summary>
    [Parameter] public bool Clearable { get; set; }

    /// <summary>Maximum characters allowed.</summary>
    [Parameter] public int? MaxLength { get; set; }

    /// <summary>Minimum characters required.</summary>
    [Parameter] public int? MinLength { get; set; }

    /// <summary>Lowest allowed number, for example "5". For date/time fields use the HTML format, which all browsers accept.</summary>
    [Parameter] public string? Min { get; set; }

    /// <summary>Highest allowed number or date.</summary>
    [Parameter] public string? Max { get; set; }

    /// <summary>Number increment, or "any" for non-integer values.</summary>
    [Parameter] public string? Step { get; set; }

    /// <summary>Input pattern: for tel/text formats, or any client-validated code. Carries no claim of being a security control; the server checks too.</summary>
    [Parameter] public string? Pattern { get; set; }

    /// <summary>Mobile keyboard hint: numeric, tel, email, url, search.</summary>
    [Parameter] public string? InputMode { get; set; }

    /// <summary>Browser autofill token, for example "username", "email", "new-password", "name", "organization".</summary>
    [Parameter] public string? AutoComplete { get; set; }

    /// <summary>Focus the field when the page loads.</summary>
    [Parameter] public bool AutoFocus { get; set; }

    /// <summary>Show the character count next to the input. Only shown when MaxLength is set.</summary>
    [Parameter] public bool ShowCount { get; set; }

    /// <summary>Use the mono face. For account numbers, keys, IDs and request IDs.</summary>
    [Parameter] public bool Mono { get; set; }

    /// <summary>Content after the input inside the same box, for example a small button.</summary>
    [Parameter] public RenderFragment? Append { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<OxField>(0);
        __builder.AddComponentParameter(1, "Css", FieldCss("oxi-text"));
        __builder.AddComponentParameter(2, "Label", Label);
        __builder.AddComponentParameter(3, "HideLabel", HideLabel);
        __builder.AddComponentParameter(4, "For", FieldId);
        __builder.AddComponentParameter(5, "Required", Required);
        __builder.AddComponentParameter(6, "Hint", Hint);
        __builder.AddComponentParameter(7, "Error", Error);
        __builder.AddComponentParameter(8, "MessageId", MessageId);
        // The counter needs both ShowCount and MaxLength; ShowCount alone shows nothing.
        __builder.AddComponentParameter(9, "Aside", ShowCount && MaxLength != null ? Counter : null);
        __builder.AddAttribute(10, "ChildContent", (RenderFragment)(__builder2 =>
        {
            // The box holds, in order: prefix icon, prefix text, input, clear control, password
            // reveal, suffix text, suffix icon, then Append.
            __builder2.OpenElement(11, "div");
            __builder2.AddAttribute(12, "class", "oxi-box");
            if (PrefixIcon != null)
            {
                __builder2.OpenElement(13, "span");
                __builder2.AddAttribute(14, "class", "oxi-adorn");
                __builder2.OpenComponent<Icon>(15);
                __builder2.AddComponentParameter(16, "Name", PrefixIcon);
                __builder2.AddComponentParameter(17, "Size", 18);
                __builder2.CloseComponent();
                __builder2.CloseElement();
            }
            if (Prefix != null)
            {
                __builder2.OpenElement(18, "span");
                __builder2.AddAttribute(19, "class", "oxi-affix");
                __builder2.AddContent(20, Prefix);
                __builder2.CloseElement();
            }
            __builder2.OpenElement(21, "input");
            // The splatted attributes come first, so every attribute set below overrides a
            // same-named one from the caller.
            __builder2.AddMultipleAttributes(22, Attributes);
            __builder2.AddAttribute(23, "id", FieldId);
            __builder2.AddAttribute(24, "name", Name);
            __builder2.AddAttribute(25, "class", "oxi-input " + (Mono ? "mono" : ""));
            // Type is passed through as given, so any HTML input type renders, not only the listed
            // ones.
            __builder2.AddAttribute(26, "type", Type);
            // A null Value omits the value attribute, which renders an empty field.
            __builder2.AddAttribute(27, "value", Value);
            __builder2.AddAttribute(28, "placeholder", Placeholder);
            __builder2.AddAttribute(29, "maxlength", MaxLength);
            __builder2.AddAttribute(30, "minlength", MinLength);
            // Min, Max and Step are strings passed through unchanged, so the browser reads them
            // according to Type.
            __builder2.AddAttribute(31, "min", Min);
            __builder2.AddAttribute(32, "max", Max);
            __builder2.AddAttribute(33, "step", Step);
            __builder2.AddAttribute(34, "pattern", Pattern);
            __builder2.AddAttribute(35, "inputmode", InputMode);
            __builder2.AddAttribute(36, "autocomplete", AutoComplete);
            // For these booleans, true renders the attribute name alone and false omits the
            // attribute.
            __builder2.AddAttribute(37, "required", Required);
            __builder2.AddAttribute(38, "disabled", Disabled);
            __builder2.AddAttribute(39, "readonly", ReadOnly);
            __builder2.AddAttribute(40, "autofocus", AutoFocus);
            __builder2.AddAttribute(41, "aria-invalid", Invalid ? "true" : null);
            __builder2.AddAttribute(42, "aria-describedby", DescribedBy);
            // This uses the same condition as Aside, so it only points at a counter id that
            // exists. Change the two together.
            __builder2.AddAttribute(43, "data-ox-count", ShowCount && MaxLength != null ? MessageId + "-count" : null);
            __builder2.CloseElement();
            // The clear control renders only when Clearable is set and the field is editable. It
            // renders whether or not Value holds text.
            if (Clearable && !Disabled && !ReadOnly)
            {
                __builder2.OpenElement(44, "button");
                __builder2.AddAttribute(45, "type", "button");
                __builder2.AddAttribute(46, "class", "oxi-icon-btn");
                // A tabindex of -1 keeps the control out of the Tab order, so tabbing from the
                // input skips it, while a pointer can still press it.
                __builder2.AddAttribute(47, "tabindex", "-1");
                __builder2.AddAttribute(48, "aria-label", "Clear");
                // The button has no Blazor handler. data-ox-clear carries the field id that ties
                // it to its input.
                __builder2.AddAttribute(49, "data-ox-clear", FieldId);
                __builder2.OpenComponent<Icon>(50);
                __builder2.AddComponentParameter(51, "Name", "x-circle");
                __builder2.AddComponentParameter(52, "Size", 18);
                __builder2.CloseComponent();
                __builder2.CloseElement();
            }
            // The comparison is exact and case-sensitive, so only "password" gets the reveal
            // control. The reveal control does not depend on Clearable.
            if (Type == "password")
            {
                __builder2.OpenElement(53, "button");
                __builder2.AddAttribute(54, "type", "button");
                __builder2.AddAttribute(55, "class", "oxi-icon-btn");
                __builder2.AddAttribute(56, "aria-label", "Show the password");
                // aria-pressed is written as "false" on every render.
                __builder2.AddAttribute(57, "aria-pressed", "false");
                __builder2.AddAttribute(58, "data-ox-reveal", FieldId);
                // The reveal control follows Disabled but not ReadOnly, so a read-only password
                // can still be revealed.
                __builder2.AddAttribute(59, "disabled", Disabled);
                __builder2.OpenComponent<Icon>(60);
                __builder2.AddComponentParameter(61, "Name", "eye");
                __builder2.AddComponentParameter(62, "Size", 18);
                __builder2.CloseComponent();
                __builder2.CloseElement();
            }
            if (Suffix != null)
            {
                __builder2.OpenElement(63, "span");
                __builder2.AddAttribute(64, "class", "oxi-affix");
                __builder2.AddContent(65, Suffix);
                __builder2.CloseElement();
            }
            if (SuffixIcon != null)
            {
                __builder2.OpenElement(66, "span");
                __builder2.AddAttribute(67, "class", "oxi-adorn");
                __builder2.OpenComponent<Icon>(68);
                __builder2.AddComponentParameter(69, "Name", SuffixIcon);
                __builder2.AddComponentParameter(70, "Size", 18);
                __builder2.CloseComponent();
                __builder2.CloseElement();
            }
            __builder2.AddContent(71, Append);
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
    }

    private RenderFragment Counter => __builder =>
    {
        __builder.OpenElement(72, "span");
        __builder.AddAttribute(73, "class", "oxi-count");
        __builder.AddAttribute(74, "id", MessageId + "-count");
        __builder.AddAttribute(75, "aria-live", "polite");
        // Length counts UTF-16 code units, matching maxlength, so "a😀" counts as 3. A null Value
        // counts as 0.
        __builder.AddContent(76, (Value ?? "").Length);
        __builder.AddContent(77, "/");
        __builder.AddContent(78, MaxLength);
        __builder.CloseElement();
    };
}
