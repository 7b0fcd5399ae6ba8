using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Alnotra.Controls;
using Alnotra.Controls.Formatting;
using Alnotra.Core.Common.Validation;

namespace Alnotra.Ui.Components.Kit;

/// <summary>
/// A mobile number: a country-code phone box limited to 10 digits, inside the kit's field chrome.
/// It writes two hidden form fields itself — the digits to <see cref="OxInputBase.Name"/> and the
/// dial code to <see cref="DialFieldName"/> (default <c>Name</c>+<c>Dial</c>). <see cref="Value"/>
/// is re-parsed into parts whenever it changes, and <see cref="LockCountry"/> pins the dial to the default.
/// </summary>
public class OxMobile : OxInputBase
{
    /// <summary>The full number — parsed into dial code and digits when it changes.</summary>
    [Parameter] public string? Value { get; set; }
    /// <summary>Dial field name — defaults to <c>Name + "Dial"</c>; set explicitly when <see cref="OxInputBase.Name"/> is unset.</summary>
    [Parameter] public string? DialName { get; set; }
    /// <summary>Dial code preselected; falls back to <c>+91</c>.</summary>
    [Parameter] public string? DefaultCountry { get; set; }
    /// <summary>Keep the dial code at the default — for one-country products.</summary>
    [Parameter] public bool LockCountry { get; set; }
    /// <summary>Hint inside the box while empty.</summary>
    [Parameter] public string? Placeholder { get; set; }
    [Parameter] public bool AutoFocus { get; set; }

    /// <summary>
    /// A null Name concatenates as empty, so the dial field falls back to the bare name "Dial".
    /// With Name "Mobile" it is "MobileDial".
    /// </summary>
    private string DialFieldName => DialName ?? Name + "Dial";

    string dial = "+91";
    string digits = string.Empty;
    string? boxValue;                          // what OcPhoneBox displays
    string defaultCode = "+91";                // captured per parse pass
    string? lastValue;
    bool started;

    protected override void OnParametersSet()
    {
        // Parts are re-parsed only when Value changes by ordinal comparison, so a parent re-render
        // with the same Value keeps what was typed. The first pass always parses, even for a null
        // Value. A change to DefaultCountry or LockCountry alone does not trigger a re-parse.
        if (started && string.Equals(Value, lastValue, StringComparison.Ordinal)) return;
        started = true;
        lastValue = Value;
        // Captured here so that OnChanged splits typed input against the same default used for the
        // prefill.
        defaultCode = MobileNumber.DialFor(DefaultCountry, "+91");
        (dial, digits) = MobileNumber.Parse(Value, defaultCode);
        // The lock overrides any dial code carried in Value.
        if (LockCountry) dial = defaultCode;
        // Truncates rather than rejects, so a 12-digit prefill keeps its first 10 digits.
        if (digits.Length > 10) digits = digits[..10];    // 10-digit cap holds for prefilled too
        // Rebuilt from the clamped parts, so the box shows exactly what the hidden fields post.
        boxValue = PhoneNumber.Join(dial, digits);
    }

    void OnChanged(string value)
    {
        // Typed input is not trimmed to 10 digits here. lastValue is also left untouched, so a
        // later parent render with an unchanged Value does not overwrite the edit.
        var (code, rest) = PhoneNumber.Split(value, defaultCode);
        dial = LockCountry ? defaultCode : code.Code;
        digits = rest;
        boxValue = PhoneNumber.Join(dial, digits);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<OxField>(0);
        builder.AddComponentParameter(1, "Css", FieldCss("oxi-text oxk-mob op-mob"));
        builder.AddComponentParameter(2, "Label", Label);
        builder.AddComponentParameter(3, "HideLabel", HideLabel);
        builder.AddComponentParameter(4, "For", FieldId);
        builder.AddComponentParameter(5, "Required", Required);
        builder.AddComponentParameter(6, "Hint", Hint);
        builder.AddComponentParameter(7, "Error", Error);
        builder.AddComponentParameter(8, "MessageId", MessageId);
        builder.AddAttribute(9, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<OcPhoneBox>(10);
            content.AddComponentParameter(11, "Id", FieldId);
            content.AddComponentParameter(12, "Value", boxValue);
            content.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<string>(this, OnChanged));
            content.AddComponentParameter(14, "DefaultCode", defaultCode);
            content.AddComponentParameter(15, "Required", Required);
            // ReadOnly disables only the visible box. The hidden inputs below stay enabled and
            // still post digits and dial.
            content.AddComponentParameter(16, "Disabled", Disabled || ReadOnly);
            content.AddComponentParameter(17, "AriaLabel", Label ?? "Mobile");
            content.AddComponentParameter(18, "Placeholder", Placeholder ?? "10-digit mobile");
            content.AddComponentParameter(19, "CssClass", "op-phone");
            content.CloseComponent();

            // These hidden inputs carry the posted values. With a null Name the name attribute is
            // omitted, and the digits are not submitted.
            content.OpenElement(21, "input");
            content.AddAttribute(22, "type", "hidden");
            content.AddAttribute(23, "name", Name);
            content.AddAttribute(24, "value", digits);
            content.CloseElement();

            content.OpenElement(26, "input");
            content.AddAttribute(27, "type", "hidden");
            content.AddAttribute(28, "name", DialFieldName);
            content.AddAttribute(29, "value", dial);
            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}
