using Microsoft.AspNetCore.Components;
using Alnotra.Controls.Formatting;
using Alnotra.Controls.Services;

namespace Alnotra.Controls;

/// <summary>
/// The mobile number box: a dial code and a digits-only entry, the whole
/// of it held in one string - the dial code then the number.
///
/// The box only lets digits through, so what it reports is always a real number
/// to the length the code is agreed to be, and a care page needs no format code
/// of its own to keep it straight.
/// </summary>
public partial class OcPhoneBox : ComponentBase
{
    [Inject] private OcJs? Js { get; set; }

    /// <summary>The number input element.</summary>
    public ElementReference Element { get; private set; }

    [Parameter] public string? Value { get; set; }
    [Parameter] public EventCallback<string?> ValueChanged { get; set; }

    [Parameter] public bool Required { get; set; }
    [Parameter] public string DefaultCode { get; set; } = "+91";
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public string? Id { get; set; }
    [Parameter] public string? AriaLabel { get; set; }
    [Parameter] public string? Placeholder { get; set; }
    [Parameter] public string? CssClass { get; set; }

    [Parameter] public string CodeLabel { get; set; } = "Country code";
    [Parameter] public string MissingText { get; set; } = "Enter the mobile number.";
    [Parameter] public string WrongLengthText { get; set; } = "Enter all {0} digits.";
    [Parameter] public string OutOfRangeText { get; set; } = "Enter {0} to {1} digits.";
    [Parameter] public string NotAMobileText { get; set; } = "A mobile number starts with 6, 7, 8 or 9.";

    /// <summary>
    /// This is replaced by Split on the first parameter set.
    /// </summary>
    private DialCode _code = PhoneNumber.Codes[0];
    private string _digits = string.Empty;

    private string? _lastValue;
    private bool _initialised;
    private bool _left;

    /// <summary>
    /// The validity check does not depend on _left, so it holds whether or not the fault is shown
    /// yet.
    /// </summary>
    public bool IsValid => PhoneNumber.Problem(_code, _digits, Required) == PhoneProblem.None;

    /// <summary>Show the box's own fault, and answer whether the number is valid.</summary>
    public bool Validate()
    {
        // This marks the box as left, so its fault shows even if the user never touched it.
        // StateHasChanged is needed because the caller, not this component's own event, triggers
        // the change.
        _left = true;
        StateHasChanged();
        return IsValid;
    }

    private string WrapperClasses => "oc-phone" + (string.IsNullOrEmpty(CssClass) ? string.Empty : " " + CssClass);

    private string NumberClasses => "oc-input oc-phone__number" + (ShownProblem is null ? string.Empty : " oc-invalid");

    /// <summary>Only once the user has left the box - errors do not shout as someone is typing.</summary>
    private string? ShownProblem => _left ? TextFor(PhoneNumber.Problem(_code, _digits, Required)) : null;

    /// <summary>
    /// {0} takes MaxDigits, or MinDigits then MaxDigits. With MinDigits 8 and MaxDigits 12,
    /// OutOfRangeText reads "Enter 8 to 12 digits."
    /// </summary>
    private string? TextFor(PhoneProblem problem) => problem switch
    {
        PhoneProblem.Missing => MissingText,
        PhoneProblem.WrongLength => string.Format(System.Globalization.CultureInfo.CurrentCulture, WrongLengthText, _code.MaxDigits),
        PhoneProblem.OutOfRange => string.Format(System.Globalization.CultureInfo.CurrentCulture, OutOfRangeText, _code.MinDigits, _code.MaxDigits),
        PhoneProblem.NotAMobile => NotAMobileText,
        _ => null,
    };

    protected override void OnParametersSet()
    {
        // Only take a new value in when it really is a new one - our own push
        // comes back through here, and would otherwise reset what is being typed.
        if (!_initialised || !string.Equals(Value, _lastValue, StringComparison.Ordinal))
        {
            (_code, _digits) = PhoneNumber.Split(Value, DefaultCode);
            _lastValue = Value;
            // A genuinely new outside value hides the fault again until the user leaves the box.
            if (_initialised)
                _left = false;
        }

        _initialised = true;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The element reference exists only after the first render, so the script is attached
        // once, then.
        if (firstRender)
            await JsSafe.RunAsync(async () => await Js!.InvokeVoidAsync("attachDigits", Element));
    }

    private async Task OnInputAsync(ChangeEventArgs e)
    {
        _digits = PhoneNumber.CleanDigits(e.Value?.ToString(), _code);
        await PushAsync();
    }

    private async Task OnCodeChangedAsync(ChangeEventArgs e)
    {
        _code = PhoneNumber.Find(e.Value?.ToString());
        // Digits already typed are cleaned again against the new code, whose length rules can
        // differ.
        _digits = PhoneNumber.CleanDigits(_digits, _code);
        await PushAsync();
    }

    private void OnBlur() => _left = true;

    /// <summary>Push the joined value, only when it differs from the last one.</summary>
    private async Task PushAsync()
    {
        var joined = PhoneNumber.Join(_code.Code, _digits);
        if (string.Equals(joined, _lastValue, StringComparison.Ordinal))
            return;

        // _lastValue is set before ValueChanged is invoked, so the echoed Value compares equal in
        // OnParametersSet and what is being typed is not reset.
        _lastValue = joined;
        await ValueChanged.InvokeAsync(joined);
    }
}
