using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Alnotra.Ui.Components.Kit;

namespace Alnotra.Ops.Ui.Shell;

/// <summary>
/// The two-mode credential input for SignIn and Recovery: by email (mail adornment) or by mobile
/// (OxMobile with the dial picker).
/// </summary>
public class Identifier : ComponentBase
{
    /// <summary>Renders the email input instead of the mobile input.</summary>
    [Parameter] public bool ByEmail { get; set; }

    // The seeded Value is cleared (null) when it does not match the mode: an address with "@"
    // never prefills the mobile input and a value without "@" never prefills the email input.
    [Parameter] public string? Value { get; set; }

    /// <summary>
    /// Only one of the two modes is rendered per pass, chosen by ByEmail.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (ByEmail)
        {
            builder.OpenComponent<OxField>(0);
            builder.AddComponentParameter(1, "Label", "Email");
            builder.AddComponentParameter(2, "For", "id-email");
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(field =>
            {
                field.OpenElement(4, "div");
                field.AddAttribute(5, "class", "oxi-box");
                field.OpenElement(6, "span");
                field.AddAttribute(7, "class", "oxi-adorn");
                field.AddAttribute(8, "aria-hidden", "true");
                field.OpenComponent<Alnotra.Ui.Components.Icon>(9);
                field.AddComponentParameter(10, "Name", "mail");
                field.AddComponentParameter(11, "Size", 18);
                field.CloseComponent();
                field.CloseElement();
                field.OpenElement(12, "input");
                field.AddAttribute(13, "id", "id-email");
                // Email mode posts the field "identifier", but mobile mode posts "mobile" and
                // "mobileDial". The receiving form must read whichever the mode sent.
                field.AddAttribute(14, "name", "identifier");
                field.AddAttribute(15, "class", "oxi-input");
                field.AddAttribute(16, "type", "email");
                // Only a value containing "@" prefills. A null value attribute is omitted, so a
                // bare number leaves the email box empty.
                field.AddAttribute(17, "value", Value != null && Value.Contains('@') ? Value : null);
                // Both modes use autocomplete "username", so the browser offers saved account
                // names either way.
                field.AddAttribute(18, "autocomplete", "username");
                field.AddAttribute(19, "inputmode", "email");
                field.AddAttribute(20, "maxlength", "256");
                field.CloseElement();
                field.CloseElement();
            }));
            builder.CloseComponent();
            // The return keeps the mobile input from rendering after the email field.
            return;
        }

        // Numbering continues at 21 so the two branches never share sequence numbers.
        builder.OpenComponent<OxMobile>(21);
        builder.AddComponentParameter(22, "Name", "mobile");
        builder.AddComponentParameter(23, "DialName", "mobileDial");
        builder.AddComponentParameter(24, "Id", "id-mobile");
        builder.AddComponentParameter(25, "Label", "Mobile number");
        // This is the inverse test: a non-null Value prefills exactly one of the two modes.
        builder.AddComponentParameter(26, "Value", Value != null && !Value.Contains('@') ? Value : null);
        builder.AddComponentParameter(27, "autocomplete", "username");
        builder.CloseComponent();
    }
}
