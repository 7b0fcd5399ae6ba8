/*
 * Renders the signed-in rep's ID card from the Me profile. The card shows the rep's name, role,
 * partner name and code, staff code, and a status text from PartnerNames.Staff. When VerifyUrl is
 * set and QrCode.Encode returns a symbol, the URL is drawn as an SVG QR code, one square per dark
 * module, inside a white margin. The card ends with a fixed payment warning.
 */
namespace Alnotra.Partner.Ui.Pages;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Alnotra.Core.Common.Qr;
using Alnotra.Partner.Ui.Services;
using Alnotra.Ui.Components;
using Alnotra.Ui.Components.Kit;

/// <summary>
/// What a rep shows to prove they work for the firm: their name, role and code, and a QR
/// that points at the check of the card.
/// </summary>
[Route("/me")]
public class MyId : PartnerPage
{
    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<OxPage>(0);
        __builder.AddComponentParameter(1, "Title", "My ID card");
        __builder.AddComponentParameter(2, "Icon", "id-card");
        __builder.AddAttribute(3, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenElement(4, "div");
            __builder2.AddAttribute(5, "class", "pa-idcard");
            __builder2.AddMarkupContent(6, "<div class=\"pa-id-head\"><strong>Alnotra MelvoFen Services</strong><span>Authorised representative</span></div>\n        ");
            __builder2.OpenElement(7, "div");
            __builder2.AddAttribute(8, "class", "pa-id-name");
            __builder2.AddContent(9, this.Me.Person);
            __builder2.CloseElement();
            __builder2.AddMarkupContent(10, "\n        ");
            __builder2.OpenElement(11, "div");
            __builder2.AddContent(12, this.Me.RoleName);
            __builder2.AddMarkupContent(13, " · ");
            __builder2.AddContent(14, this.Me.Partner);
            __builder2.AddContent(15, " (");
            __builder2.AddContent(16, this.Me.Code);
            __builder2.AddContent(17, ")");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(18, "\n        ");
            __builder2.OpenElement(19, "div");
            __builder2.AddAttribute(20, "class", "pa-id-code mono");
            // A null StaffCode shows Not yet activated in its place.
            __builder2.AddContent(21, this.Me.StaffCode ?? "Not yet activated");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(22, "\n        ");
            __builder2.OpenElement(23, "div");
            __builder2.AddAttribute(24, "class", "small");
            __builder2.AddContent(25, PartnerNames.Staff(this.Me.StaffStatus));
            __builder2.CloseElement();
            // Without a URL, or when Encode returns null, neither the QR nor its scan hint is
            // drawn, and the rest of the card is unchanged.
            string? url = this.Me.VerifyUrl;
            if (url is not null)
            {
                QrSymbol? qr = QrCode.Encode(url, QrEcc.Medium);
                if (qr is not null)
                {
                    __builder2.OpenElement(26, "svg");
                    __builder2.AddAttribute(27, "class", "pa-qr");
                    // The view box starts two modules before the symbol and is four modules wider,
                    // which leaves a two-module margin on each side. Example: a 21-module symbol
                    // gives -2 -2 25 25.
                    __builder2.AddAttribute(28, "viewBox", $"-2 -2 {qr.Size + 4} {qr.Size + 4}");
                    __builder2.AddAttribute(29, "role", "img");
                    __builder2.AddAttribute(30, "aria-label", "Check this representative");
                    // A white quiet zone so the code scans off any background.
                    __builder2.OpenElement(31, "rect");
                    __builder2.AddAttribute(32, "x", "-2");
                    __builder2.AddAttribute(33, "y", "-2");
                    // Starting at -2 with Size + 4 makes this rectangle match the view box
                    // exactly, margin included.
                    __builder2.AddAttribute(34, "width", qr.Size + 4);
                    __builder2.AddAttribute(35, "height", qr.Size + 4);
                    __builder2.AddAttribute(36, "fill", "#fff");
                    __builder2.CloseElement();
                    // y walks the rows and x the columns, and the indexer is read as qr[x, y].
                    // Each set module becomes a 1-by-1 square at its own coordinates, so module
                    // (3, 5) fills the unit square from (3, 5) to (4, 6).
                    for (int y = 0; y < qr.Size; y += 1)
                    {
                        for (int x = 0; x < qr.Size; x += 1)
                        {
                            if (qr[x, y])
                            {
                                // Sequence numbers 37 to 42 repeat for every module, since Blazor
                                // needs fixed numbers per source position. Only dark modules emit
                                // elements, and light ones let the white background show.
                                __builder2.OpenElement(37, "rect");
                                __builder2.AddAttribute(38, "x", x);
                                __builder2.AddAttribute(39, "y", y);
                                __builder2.AddAttribute(40, "width", "1");
                                __builder2.AddAttribute(41, "height", "1");
                                __builder2.AddAttribute(42, "fill", "#0B1A33");
                                __builder2.CloseElement();
                            }
                        }
                    }
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(43, "\n            ");
                    __builder2.AddMarkupContent(44, "<div class=\"small\">Scan to check on rep-check.example</div>");
                }
            }
            // This sits after the QR block and outside the url check, so every card shows it.
            __builder2.AddMarkupContent(45, "<p class=\"small\">Alnotra issues GST invoices and collects payments itself. Never pay a representative in cash or to a personal account.</p>");
            __builder2.CloseElement();
        }
        ));
        __builder.CloseComponent();
    }
}
