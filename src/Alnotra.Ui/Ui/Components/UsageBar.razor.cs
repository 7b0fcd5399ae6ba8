/*
 * Draws a labelled meter of usage against an optional limit. It has a text line reading used over
 * limit, or used over ∞ when there is no limit, and a bar whose filled width is the percentage
 * used. The bar turns warn at 90 per cent and bad at 100 per cent.
 */
using System;
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components;

/// <summary>
/// A meter for how much of a limit has been used. Without a limit the use is
/// shown against no ceiling at all.
/// </summary>
public class UsageBar : ComponentBase
{
    [Parameter, EditorRequired] public string Label { get; set; } = "";
    [Parameter] public long Used { get; set; }
    [Parameter] public long? Limit { get; set; }

    /// <summary>
    /// Rounded to one decimal and capped at 100. For example, 45 of 50 gives 90 and 7 of 3 gives
    /// 100. A missing or zero limit gives 0 rather than dividing by zero.
    /// </summary>
    private double Percent => Limit is null or 0 ? 0 : Math.Min(100, Math.Round(Used * 100.0 / Limit.Value, 1));
    /// <summary>
    /// 45 of 50 is warn and 7 of 3 is bad. There is no class without a limit, and a zero limit also
    /// gives none because its percent is 0.
    /// </summary>
    private string? Css => Limit is null ? null : Percent >= 100 ? "bad" : Percent >= 90 ? "warn" : null;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "small");
        builder.AddAttribute(3, "style", "display:flex;justify-content:space-between");
        builder.OpenElement(4, "span");
        builder.AddContent(5, Label);
        builder.CloseElement();
        builder.OpenElement(6, "span");
        builder.AddAttribute(7, "class", "num");
        builder.AddContent(8, Formats.Count(Used) + " / " + (Limit is { } limit ? Formats.Count(limit) : "∞"));
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "oui-bar " + Css);
        builder.AddAttribute(11, "role", "meter");
        builder.AddAttribute(12, "aria-label", Label);
        builder.AddAttribute(13, "aria-valuemin", "0");
        // Without a limit, the maximum is set to the used amount, so the meter reports itself as
        // full.
        builder.AddAttribute(14, "aria-valuemax", Limit ?? Used);
        builder.AddAttribute(15, "aria-valuenow", Used);
        builder.OpenElement(16, "span");
        // The invariant culture keeps the decimal point as "." in the CSS width whatever the
        // request culture is.
        builder.AddAttribute(17, "style", "width:" + Percent.ToString(CultureInfo.InvariantCulture) + "%");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }
}
