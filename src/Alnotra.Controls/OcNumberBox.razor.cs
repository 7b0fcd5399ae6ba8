using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Alnotra.Controls.Formatting;
using Alnotra.Controls.Services;

namespace Alnotra.Controls;

/// <summary>
/// Numeric entry. A plain text input in <c>inputmode="decimal"</c>, so the browser keeps its own
/// editing behaviour. Formats Indian grouping on focus-out, right-aligns, and marks the field
/// invalid rather than refusing input mid-keystroke.
/// </summary>
public class OcNumberBox : ComponentBase
{
    private string _text = string.Empty;
    private bool _focused;
    private bool _invalid;
    /// <summary>
    /// The value this box last held or sent. It is set before ValueChanged, so the echoed parameter
    /// is recognised and the text is left alone.
    /// </summary>
    private decimal? _lastValue;
    /// <summary>
    /// Forces the first pass to format even when Value and _lastValue are both null.
    /// </summary>
    private bool _initialised;
    private bool _reselect;
    /// <summary>
    /// The text of the last render the browser has drawn. Focus set from server code can land
    /// before the render that fills the box, while the box still shows this.
    /// </summary>
    private string _drawnText = string.Empty;

    /// <summary>The number. Two-way bindable.</summary>
    [Parameter] public decimal? Value { get; set; }

    /// <summary>Notified when a valid value is typed, and on blur.</summary>
    [Parameter] public EventCallback<decimal?> ValueChanged { get; set; }

    /// <summary>Permits negatives. Paise and quantities do not; a balance adjustment can be.</summary>
    [Parameter] public bool AllowNegative { get; set; }

    /// <summary>Decimal places kept; excess digits are refused while typing.</summary>
    [Parameter] public int Decimals { get; set; } = 2;

    /// <summary>Inclusive lower bound, or <c>null</c>. Violation marks the field invalid.</summary>
    [Parameter] public decimal? Min { get; set; }

    /// <summary>Inclusive upper bound, or <c>null</c>. Violation marks the field invalid.</summary>
    [Parameter] public decimal? Max { get; set; }

    /// <summary>Element identifier, for the label.</summary>
    [Parameter] public string? Id { get; set; }

    /// <summary>Prompt shown while empty.</summary>
    [Parameter] public string? Placeholder { get; set; }

    /// <summary>Accessible name; required where there is no visible label.</summary>
    [Parameter] public string? AriaLabel { get; set; }

    /// <summary>Additional class names.</summary>
    [Parameter] public string? CssClass { get; set; }

    /// <summary>Read-only.</summary>
    [Parameter] public bool ReadOnly { get; set; }

    /// <summary>Disabled.</summary>
    [Parameter] public bool Disabled { get; set; }

    /// <summary>
    /// Separate digit groups with the Indian pattern. On for document amounts; off for quantities,
    /// rates and percentages, where a lakh separator inside "8,00,000" reads as an amount rather
    /// than a count.
    /// </summary>
    [Parameter] public bool Grouping { get; set; } = true;

    /// <summary>Raised when the typed text does not form a valid number.</summary>
    [Parameter] public EventCallback<string> OnInvalid { get; set; }

    /// <summary>Unmatched attributes, for <c>data-key</c> and the like.</summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public IReadOnlyDictionary<string, object> AdditionalAttributes { get; set; } = default!;

    [Inject] private OcJs Js { get; set; } = default!;

    /// <summary>Reference to the input element, for focus movement.</summary>
    public ElementReference Element { get; private set; }

    private string CssClasses =>
        "oc-input oc-num"
        + (_invalid ? " oc-invalid" : string.Empty)
        + (string.IsNullOrEmpty(CssClass) ? string.Empty : " " + CssClass);

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "id", Id);
        builder.AddAttribute(2, "type", "text");
        builder.AddAttribute(3, "inputmode", "decimal");
        builder.AddAttribute(4, "autocomplete", "off");
        builder.AddAttribute(5, "class", CssClasses);
        builder.AddAttribute(6, "value", _text);
        builder.AddAttribute(7, "placeholder", Placeholder);
        builder.AddAttribute(8, "readonly", ReadOnly);
        builder.AddAttribute(9, "disabled", Disabled);
        builder.AddAttribute(10, "aria-label", AriaLabel);
        builder.AddAttribute(11, "aria-invalid", _invalid ? "true" : null);
        builder.AddAttribute(12, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, OnFocus));
        builder.AddAttribute(13, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, OnBlurAsync));
        builder.AddAttribute(14, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnInputAsync));
        // Added after the fixed attributes, so a captured attribute of the same name takes
        // precedence.
        builder.AddMultipleAttributes(15, AdditionalAttributes);
        builder.AddElementReferenceCapture(16, element => Element = element);
        builder.CloseElement();
    }

    /// <inheritdoc />
    protected override void OnParametersSet()
    {
        // While focused the field holds what the user is typing; a save round-trip must not
        // reformat it.
        if (!_focused && !(_initialised && Value == _lastValue))
        {
            _text = IndianNumber.Format(Value, Decimals, Grouping);
            // The invalid mark is cleared only when the text is replaced from the parameter.
            _invalid = false;
        }

        _lastValue = Value;
        _initialised = true;
    }

    /// <summary>Focuses and selects the field. For server-side focus movement after a row is
    /// added; grid-internal movement goes through the controller instead.</summary>
    public ValueTask FocusAsync() => Js.InvokeVoidAsync("focus", Element, true);

    private void OnFocus()
    {
        _focused = true;

        // Raw digits while editing. Reformatting here would move the caret under the user's hand.
        string unformatted = IndianNumber.Format(Value, Decimals, grouping: false);

        // Reselect only when the text actually changes from what was drawn, e.g. "1,00,000.00"
        // becoming "100000.00", or an empty box that a picked item's "1.000" fills after focus.
        _reselect = unformatted != _drawnText;
        _text = unformatted;
    }

    /// <inheritdoc />
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        _drawnText = _text;

        // AllowNegative and Decimals are sent once. Later changes to them are not passed to the
        // script.
        if (firstRender)
        {
            await JsSafe.RunAsync(async () =>
                await Js.InvokeVoidAsync("attachNumber", Element, AllowNegative, Decimals));
        }

        // Focusin selects, but focus set from server code — row-added events — does not, so a
        // number box opens with a zero highlighted under a value the user came to change. Select
        // after the render that reformatted the text, which is the one whose selection is wrong.
        if (!_reselect)
        {
            return;
        }

        _reselect = false;

        await JsSafe.RunAsync(async () =>
            await Js.InvokeVoidAsync("focus", Element, true));
    }

    private async Task OnInputAsync(ChangeEventArgs e)
    {
        _text = e.Value?.ToString() ?? string.Empty;

        // Paste arrives already typed, so this is the last chance to refuse a pasted "abc"
        // before it reaches the parent. A character that does not survive is dropped rather
        // than allowed to block the save: a paste of "abc" then saves the remaining digits
        // instead of leaving the entry permanently unsaveable.
        if (_text.Any(c => !IsNumberChar(c)))
        {
            // Characters are filtered rather than rejected, so "12a3" becomes "123". A paste of
            // "abc" becomes empty, which reads as blank and saves null.
            _text = new string(_text.Where(IsNumberChar).ToArray());
        }

        // An invalid keystroke is not saved; the parent keeps its last good value and the
        // field shows what is being typed until it blurs.
        if (!TryRead(_text, out decimal? parsed, out _))
        {
            return;
        }

        // _lastValue is set first, so the parent's echo of this value does not overwrite the text
        // being typed.
        if (parsed != Value)
        {
            _lastValue = parsed;
            await ValueChanged.InvokeAsync(parsed);
        }
    }

    private async Task OnBlurAsync()
    {
        _focused = false;

        if (!TryRead(_text, out decimal? parsed, out string problem))
        {
            // The text and the parent's Value are both left as they were; only the mark and the
            // OnInvalid message change.
            _invalid = true;
            await OnInvalid.InvokeAsync(problem);
            return;
        }

        _invalid = false;

        // Round to the declared precision, because a value carried to four places is saved and
        // then displayed as something else entirely.
        decimal? rounded = parsed is null ? null : decimal.Round(parsed.Value, Decimals,
            MidpointRounding.AwayFromZero);

        // With Decimals 2, 12.345 becomes 12.35 and -12.345 becomes -12.35. Bounds were checked
        // before rounding, so 9.996 against a Min of 10 is refused though it would round to 10.00.
        _text = IndianNumber.Format(rounded, Decimals, Grouping);

        if (rounded != Value)
        {
            _lastValue = rounded;
            await ValueChanged.InvokeAsync(rounded);
        }
    }

    /// <summary>
    /// The characters a number box accepts : decimal digits, the sign, the comma and the decimal
    /// point.
    /// </summary>
    /// <remarks>
    /// Separators are acceptance, not grammar: their placement is left to the parser.
    /// </remarks>
    private static bool IsNumberChar(char c) => c is >= '0' and <= '9' or '-' or ',' or '.';

    private bool TryRead(string text, out decimal? value, out string problem)
    {
        value = null;
        problem = string.Empty;

        // Blank is valid and yields null, so clearing the field sets Value to null even when Min
        // or Max is set.
        if (IndianNumber.IsBlank(text))
        {
            return true;
        }

        if (!IndianNumber.TryParse(text, out decimal parsed))
        {
            problem = "Not a number.";
            return false;
        }

        // Checked before Min, so a negative entry gets this message even when Min would also
        // refuse it.
        if (!AllowNegative && parsed < 0)
        {
            problem = "Cannot be negative.";
            return false;
        }

        if (Min is decimal min && parsed < min)
        {
            // The bound is shown with the field's own precision and grouping, so the message
            // matches what the user sees.
            problem = "At least " + IndianNumber.Format(min, Decimals, Grouping) + ".";
            return false;
        }

        if (Max is decimal max && parsed > max)
        {
            problem = "At most " + IndianNumber.Format(max, Decimals, Grouping) + ".";
            return false;
        }

        value = parsed;
        return true;
    }
}
