/*
 * Renders a dashboard metric card. The Inner fragment builds the top row (icon, label, link
 * arrow), the value with its unit and an optional sparkline, an optional progress bar, an optional
 * trend and an optional sub line. BuildRenderTree wraps Inner in an anchor when Href is set and in
 * a div otherwise, so the same content serves both clickable and static cards.
 */
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

public class OxStat : ComponentBase
{
  [Parameter] public string Label { get; set; } = string.Empty;
  [Parameter] public string? Value { get; set; }
  [Parameter] public string? Unit { get; set; }
  [Parameter] public string? Icon { get; set; }
  [Parameter] public OxTone Tone { get; set; } = OxTone.Primary;
  [Parameter] public string? Sub { get; set; }
  [Parameter] public RenderFragment? SubContent { get; set; }
  [Parameter] public double? Progress { get; set; }
  [Parameter] public decimal? Trend { get; set; }
  [Parameter] public string? TrendText { get; set; }
  [Parameter] public bool DownIsGood { get; set; }
  [Parameter] public IReadOnlyList<decimal>? Spark { get; set; }
  [Parameter] public bool Hero { get; set; }
  [Parameter] public string? Href { get; set; }
  [Parameter] public string? Tooltip { get; set; }
  [Parameter] public string? CssClass { get; set; }

  private RenderFragment Inner => builder =>
  {
    builder.OpenElement(0, "span");
    builder.AddAttribute(1, "class", "oxk-stat-top");
    if (Icon is not null)
    {
      builder.OpenElement(2, "span");
      builder.AddAttribute(3, "class", "oxk-stat-icon");
      builder.AddAttribute(4, "aria-hidden", "true");
      builder.OpenComponent<Icon>(5);
      builder.AddComponentParameter(6, "Name", Icon);
      builder.AddComponentParameter(7, "Size", 18);
      builder.CloseComponent();
      builder.CloseElement();
    }
    builder.OpenElement(8, "span");
    builder.AddAttribute(9, "class", "oxk-stat-label");
    builder.AddContent(10, Label);
    builder.CloseElement();
    if (Href is not null)
    {
      builder.OpenElement(11, "span");
      builder.AddAttribute(12, "class", "oxk-stat-go");
      builder.AddAttribute(13, "aria-hidden", "true");
      builder.OpenComponent<Icon>(14);
      builder.AddComponentParameter(15, "Name", "arrow-right");
      builder.AddComponentParameter(16, "Size", 16);
      builder.CloseComponent();
      builder.CloseElement();
    }
    builder.CloseElement();

    builder.AddMarkupContent(17, "\n");
    builder.OpenElement(18, "span");
    builder.AddAttribute(19, "class", "oxk-stat-row");
    builder.OpenElement(20, "span");
    builder.AddAttribute(21, "class", "oxk-stat-value");
    builder.OpenElement(22, "span");
    builder.AddAttribute(23, "data-countup");
    builder.AddContent(24, Value);
    builder.CloseElement();
    if (Unit is not null)
    {
      builder.OpenElement(25, "small");
      builder.AddContent(26, Unit);
      builder.CloseElement();
    }
    builder.CloseElement();
    // A sparkline needs at least two points; a single value or an empty list draws nothing.
    if (Spark is { Count: > 1 } sp)
    {
      var max = sp.Max();
      builder.OpenElement(27, "span");
      builder.AddAttribute(28, "class", "oxk-spark");
      builder.AddAttribute(29, "aria-hidden", "true");
      foreach (var v in sp)
      {
        // Bars are scaled to the largest value with an 8% floor. For example, values 5 and 10 give
        // 50% and 100%, a 0 gives 8%, and if the maximum is 0 or negative every bar is 8%.
        var height = max <= 0 ? 8 : Math.Max(8, (double)(v / max) * 100);
        builder.OpenElement(30, "span");
        // Invariant culture keeps a dot as the decimal separator in the CSS value whatever the
        // current culture is.
        builder.AddAttribute(31, "style", "height:" + height.ToString("0.#", CultureInfo.InvariantCulture) + "%");
        builder.CloseElement();
      }
      builder.CloseElement();
    }
    builder.CloseElement();

    if (Progress is { } p)
    {
      builder.OpenElement(32, "span");
      builder.AddAttribute(33, "class", "oxk-stat-bar");
      builder.AddAttribute(34, "role", "progressbar");
      // aria-valuenow is the raw value rounded, while the bar width below is clamped to 0–100. For
      // example, Progress 120 reports 120 but draws 100%.
      builder.AddAttribute(35, "aria-valuenow", Math.Round(p));
      builder.AddAttribute(36, "aria-valuemin", "0");
      builder.AddAttribute(37, "aria-valuemax", "100");
      builder.AddAttribute(38, "aria-label", Label);
      builder.OpenElement(39, "span");
      builder.AddAttribute(40, "style", "width:" + Math.Clamp(p, 0, 100).ToString("0.#", CultureInfo.InvariantCulture) + "%");
      builder.CloseElement();
      builder.CloseElement();
    }

    if (Trend is not null || TrendText is not null)
    {
      // up is true only for a positive Trend. flat covers both a missing and a zero Trend, and
      // flat always counts as good. Otherwise good means the direction matches the preference: for
      // example, Trend -3 with DownIsGood true gives up false, and false != true is good.
      var up = Trend is > 0;
      var flat = Trend is null || Trend == 0;
      var good = flat ? true : up != DownIsGood;
      builder.OpenElement(41, "span");
      builder.AddAttribute(42, "class", "oxk-trend " + (flat ? "flat" : good ? "good" : "bad"));
      // The arrow and percentage appear only for a non-zero Trend. The sign is carried by the
      // arrow, so the number shown is the absolute value, for example 2.5 for -2.5.
      if (Trend is { } t && t != 0)
      {
        builder.OpenElement(43, "span");
        builder.AddAttribute(44, "aria-hidden", "true");
        builder.AddContent(45, up ? "▲" : "▼");
        builder.CloseElement();
        builder.AddMarkupContent(46, "\n");
        builder.OpenElement(47, "span");
        builder.AddContent(48, Math.Abs(t).ToString("0.#", CultureInfo.InvariantCulture));
        builder.AddContent(49, "%");
        builder.CloseElement();
      }
      if (TrendText is not null)
      {
        builder.OpenElement(50, "span");
        builder.AddAttribute(51, "class", "muted");
        builder.AddContent(52, TrendText);
        builder.CloseElement();
      }
      builder.CloseElement();
    }

    if (Sub is not null || SubContent is not null)
    {
      builder.OpenElement(53, "span");
      builder.AddAttribute(54, "class", "oxk-stat-sub");
      builder.AddContent(55, Sub);
      builder.AddContent(56, SubContent);
      builder.CloseElement();
    }
  };

  protected override void BuildRenderTree(RenderTreeBuilder __builder)
  {
    // Empty conditional parts leave extra spaces in the class string; browsers ignore these.
    var css = $"oxk-stat {KitCss.Tone(Tone)} {(Href is not null ? "clickable" : "")} {(Hero ? "hero" : "")} {CssClass}";
    if (Href is not null)
    {
      __builder.OpenElement(0, "a");
      __builder.AddAttribute(1, "class", css);
      __builder.AddAttribute(2, "href", Href);
      __builder.AddAttribute(3, "title", Tooltip);
      __builder.AddContent(4, Inner);
      __builder.CloseElement();
    }
    else
    {
      __builder.OpenElement(5, "div");
      __builder.AddAttribute(6, "class", css);
      __builder.AddAttribute(7, "title", Tooltip);
      __builder.AddContent(8, Inner);
      __builder.CloseElement();
    }
  }
}
