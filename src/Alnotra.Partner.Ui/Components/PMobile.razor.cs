/*
 * Renders a country-code select beside a ten-digit mobile input and reports edits through
 * IsdChanged and MobileChanged so the parent can two-way bind both. Each change handler overwrites
 * its parameter, raises the callback, and lets the next render show the stored value;
 * OnParametersSet restores the "+91" default when a parent binds null. Typed text is cut to digits
 * before it is stored, and the private bad flag, set only by that handler, decides whether the
 * error line shows.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Partner.Ui.Components;

/// <summary>
/// Mobile number with country code, for the guest and staff on the place.
/// </summary>
public class PMobile : ComponentBase
{
    /// <summary>
    /// Each entry's Isd is both the option value posted back and the text shown before its Label.
    /// </summary>
    public static readonly (string Isd, string Label)[] Codes =
    {
        ("+91", "India"), ("+971", "UAE"), ("+977", "Nepal"), ("+880", "Bangladesh"),
        ("+94", "Sri Lanka"), ("+1", "USA / Canada"), ("+44", "UK"), ("+61", "Australia"),
        ("+65", "Singapore"), ("+966", "Saudi Arabia"),
    };

    private bool bad;
    /// <summary>
    /// Eight hex characters of a new Guid give each instance its own id, so the label's for finds
    /// this input even with several on one page.
    /// </summary>
    private readonly string id = "m" + System.Guid.NewGuid().ToString("N")[..8];

    [Parameter] public string Label { get; set; }
    [Parameter] public bool Required { get; set; }
    [Parameter] public EventCallback<string> IsdChanged { get; set; }
    [Parameter] public string Mobile { get; set; }
    [Parameter] public EventCallback<string> MobileChanged { get; set; }

    [Parameter] public string Isd { get; set; } = "+91";

    /// <summary>Ten digits and nothing else.</summary>
    public static bool Valid(string mobile) =>
        mobile is { Length: 10 } && mobile.All(char.IsAsciiDigit);

    protected override void OnParametersSet() => Isd ??= "+91";

    private async Task IsdAsync(string v) { Isd = v ?? "+91"; await IsdChanged.InvokeAsync(Isd); }

    private async Task MobileAsync(string v)
    {
        // Digits only.
        var digits = new string((v ?? "").Where(char.IsAsciiDigit).ToArray());
        // Everything but ASCII digits is dropped first, so "98-76 5" becomes "98765"; a box left
        // empty or holding no digits stores null rather than an empty string.
        Mobile = digits.Length == 0 ? null : digits;
        // An empty box is never flagged, even when Required; "98765" is too short and sets bad.
        // Only this handler changes the flag, so a Mobile the parent supplies is not checked until
        // the user edits it.
        bad = Mobile != null && !Valid(Mobile);
        await MobileChanged.InvokeAsync(Mobile);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "oxi-field oxi-text");
        if (Label != null)
        {
            builder.OpenElement(2, "label");
            builder.AddAttribute(3, "class", "oxi-label");
            builder.AddAttribute(4, "for", id);
            builder.AddContent(5, Label);
            if (Required)
                builder.AddMarkupContent(6, "<span class=\"oxi-req\" aria-hidden=\"true\">*</span>");
            builder.CloseElement();
        }

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "pa-mobile");

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "oxi-box pa-isd");
        builder.OpenElement(11, "select");
        builder.AddAttribute(12, "class", "oxi-input oxk-select");
        builder.AddAttribute(13, "aria-label", "Country code");
        builder.AddAttribute(14, "value", Isd);
        builder.AddAttribute(15, "onchange",
            EventCallback.Factory.Create<ChangeEventArgs>(this, e => IsdAsync(e.Value?.ToString())));
        // Options reuse sequence numbers 16 to 21 on every pass; selected is rendered only on the
        // entry whose Isd equals the current one.
        foreach (var code in Codes)
        {
            builder.OpenElement(16, "option");
            builder.AddAttribute(17, "value", code.Isd);
            builder.AddAttribute(18, "selected", code.Isd == Isd);
            builder.AddContent(19, code.Isd);
            builder.AddContent(20, " ");
            builder.AddContent(21, code.Label);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(22, "\n        ");

        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "oxi-box");
        builder.OpenElement(25, "input");
        builder.AddAttribute(26, "id", id);
        builder.AddAttribute(27, "class", "oxi-input mono");
        builder.AddAttribute(28, "type", "tel");
        builder.AddAttribute(29, "inputmode", "numeric");
        builder.AddAttribute(30, "maxlength", "10");
        builder.AddAttribute(31, "pattern", "[0-9]{10}");
        builder.AddAttribute(32, "placeholder", "10 digits");
        builder.AddAttribute(33, "value", Mobile);
        builder.AddAttribute(34, "autocomplete", "off");
        builder.AddAttribute(35, "onchange",
            EventCallback.Factory.Create<ChangeEventArgs>(this, e => MobileAsync(e.Value?.ToString())));
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();

        if (bad)
            builder.AddMarkupContent(36,
                "<div class=\"oxi-below small\" style=\"color:var(--ox-danger,#b42318)\">Enter the 10-digit mobile number.</div>");

        builder.CloseElement();
    }
}
