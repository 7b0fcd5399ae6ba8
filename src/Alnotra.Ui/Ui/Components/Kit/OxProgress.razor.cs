/*
 * Renders a progress indicator either as an SVG ring (Circle) or as a horizontal bar, choosing the
 * shape once per render. BuildRenderTree clamps Value to the 0–100 range and formats it once. Both
 * builders reuse that clamped number and text for the ARIA values, the fill and the displayed
 * percentage. In either shape, Severity becomes a CSS class on the outer element.
 */
using System;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Alnotra.Ui.Components.Kit;

/*
 * OxProgress
 * Determinate progress display, two shapes. Line: a track of Height px with a
 * fill sized by the value, an optional striped class and an optional label row
 * above (label + value text). Circle: an SVG ring — track circle and a value
 * circle stroked per severity, stroke-dasharray = 2πr with stroke-dashoffset
 * from the value — and the percentage as a centered <span> overlay.
 */
public class OxProgress : ComponentBase
{
    /// <summary>
    /// This must match the r="42" written on both circles, because the dash length is computed from
    /// this constant and not read from the markup.
    /// </summary>
    private const double Radius = 42d;

    // ---- Parameters ------------------------------------------------------
    [Parameter] public double Value { get; set; } // 0-100
    [Parameter] public string? Label { get; set; }
    [Parameter] public bool ShowValue { get; set; }
    [Parameter] public string? ValueText { get; set; } // default "{Value}%"
    [Parameter] public bool Circle { get; set; }
    [Parameter] public bool Striped { get; set; } // line only
    [Parameter] public Severity Severity { get; set; } = Severity.Primary;
    [Parameter] public int SizePx { get; set; } = 72; // circle: 72px
    [Parameter] public int Thickness { get; set; } = 9; // ring stroke width
    [Parameter] public int Height { get; set; } = 8;
    [Parameter] public string? CssClass { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Out-of-range input is pinned, so Value 150 renders as 100 and -5 as 0. The invariant
        // "0.#" format keeps at most one decimal with a period: 33.33 becomes "33.3" and 50
        // becomes "50".
        var percent = Math.Clamp(Value, 0d, 100d);
        var percentText = percent.ToString("0.#", CultureInfo.InvariantCulture);

        // BuildCircle uses sequence numbers 0–31 and BuildLine uses 32–50, so the two shapes never
        // share frame positions, and toggling Circle swaps the markup rather than patching it.
        if (Circle)
            BuildCircle(builder, percent, percentText);
        else
            BuildLine(builder, percent, percentText);
    }

    private void BuildCircle(RenderTreeBuilder builder, double percent, string percentText)
    {
        var circumference = 2 * Math.PI * Radius;
        // The dash array is one full circumference, and the offset hides the unfilled share. At
        // 25% the circumference is about 263.89 and the offset is 263.89 × 0.75 ≈ 197.92; at 100%
        // the offset is 0.
        var offset = circumference * (1d - percent / 100d);

        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", "oxpb circle " + KitCss.Sev(Severity) + " " + CssClass);
        builder.AddAttribute(2, "style", "--size:" + SizePx + "px");
        builder.AddAttribute(3, "role", "progressbar");
        // Math.Round rounds midpoints to even, so 2.5 is reported as 2 and 3.5 as 4.
        builder.AddAttribute(4, "aria-valuenow", Math.Round(percent));
        builder.AddAttribute(5, "aria-valuemin", "0");
        builder.AddAttribute(6, "aria-valuemax", "100");
        builder.AddAttribute(7, "aria-label", Label);

        builder.OpenElement(8, "svg");
        builder.AddAttribute(9, "viewBox", "0 0 100 100");
        builder.AddAttribute(10, "aria-hidden", "true");

        builder.OpenElement(11, "circle");
        builder.AddAttribute(12, "class", "oxpb-track");
        builder.AddAttribute(13, "cx", "50");
        builder.AddAttribute(14, "cy", "50");
        builder.AddAttribute(15, "r", "42");
        builder.AddAttribute(16, "stroke-width", Thickness);
        builder.CloseElement();
        builder.AddMarkupContent(17, "\n            ");

        builder.OpenElement(18, "circle");
        builder.AddAttribute(19, "class", "oxpb-value");
        builder.AddAttribute(20, "cx", "50");
        builder.AddAttribute(21, "cy", "50");
        builder.AddAttribute(22, "r", "42");
        builder.AddAttribute(23, "stroke-width", Thickness);
        builder.AddAttribute(24, "stroke-dasharray", circumference.ToString("0.##", CultureInfo.InvariantCulture));
        builder.AddAttribute(25, "stroke-dashoffset", offset.ToString("0.##", CultureInfo.InvariantCulture));
        builder.CloseElement();

        builder.CloseElement();
        builder.AddMarkupContent(26, "\n        ");

        // The centre label always shows the clamped percentage. In this shape ValueText,
        // ShowValue, Striped and Height are ignored, and Label only becomes the aria-label.
        builder.OpenElement(27, "span");
        builder.AddAttribute(28, "class", "oxpb-center");
        builder.OpenElement(29, "strong");
        builder.AddContent(30, percentText);
        builder.AddContent(31, "%");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    private void BuildLine(RenderTreeBuilder builder, double percent, string percentText)
    {
        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "oxpb line " + KitCss.Sev(Severity) + " " + (Striped ? "striped" : "") + " " + CssClass);

        // The label row appears when either Label or ShowValue is set, and the Label span is
        // emitted even when Label is null.
        if (Label != null || ShowValue)
        {
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "oxpb-labels");
            builder.OpenElement(36, "span");
            builder.AddContent(37, Label);
            builder.CloseElement();
            if (ShowValue)
            {
                builder.OpenElement(38, "strong");
                // ValueText replaces the computed text verbatim; without it, the row shows the
                // formatted percentage, for example "33.3%".
                builder.AddContent(39, ValueText ?? percentText + "%");
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        builder.OpenElement(40, "span");
        builder.AddAttribute(41, "class", "oxpb-track");
        // The progressbar role and the ARIA values sit on the track, not on the outer div; Height
        // sets the track's pixel height.
        builder.AddAttribute(42, "style", "height:" + Height + "px");
        builder.AddAttribute(43, "role", "progressbar");
        builder.AddAttribute(44, "aria-valuenow", Math.Round(percent));
        builder.AddAttribute(45, "aria-valuemin", "0");
        builder.AddAttribute(46, "aria-valuemax", "100");
        builder.AddAttribute(47, "aria-label", Label);
        builder.OpenElement(48, "span");
        builder.AddAttribute(49, "class", "oxpb-value");
        // The width uses the invariant text, so the CSS percentage always has a period as its
        // decimal separator, whatever the current culture.
        builder.AddAttribute(50, "style", "width:" + percentText + "%");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }
}
