/*
 * Renders a titled page section in one of two shapes: a collapsible details/summary pair when
 * Collapsible is set, otherwise a section with an optional header. Both shapes reuse the HeadInner
 * fragment for the head, which draws the optional tone-coloured icon, an h2 or h3 heading holding
 * Title, TitleContent and the CountBadge fragment, an optional subtitle and an optional actions
 * area. ChildContent always goes into a body div. HeadingId ties the heading to the section's
 * aria-labelledby, using Id when given and a per-instance random suffix otherwise.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

public class OxSection : ComponentBase
{
  /// <summary>
  /// Taken from the first 8 hex digits of a GUID formatted without hyphens. It is set once per
  /// component instance, so the fallback heading id stays the same across rerenders.
  /// </summary>
  private readonly string _uid = Guid.NewGuid().ToString("N")[..8];

  [Parameter] public string? Title { get; set; }
  [Parameter] public RenderFragment? TitleContent { get; set; }
  [Parameter] public string? SubTitle { get; set; }
  [Parameter] public string? Icon { get; set; }
  [Parameter] public OxTone Tone { get; set; } = OxTone.Primary;
  [Parameter] public int? Count { get; set; }
  [Parameter] public RenderFragment? Actions { get; set; }
  [Parameter] public RenderFragment? ChildContent { get; set; }
  [Parameter] public bool Flush { get; set; }
  [Parameter] public bool Plain { get; set; }
  [Parameter] public bool Collapsible { get; set; }
  [Parameter] public bool StartFolded { get; set; }
  [Parameter] public int Level { get; set; } = 2;
  [Parameter] public string? Id { get; set; }
  [Parameter] public string? CssClass { get; set; }
  [Parameter(CaptureUnmatchedValues = true)] public IReadOnlyDictionary<string, object>? Attributes { get; set; }

  /// <summary>
  /// A head counts as present if any of these three is given. Icon, SubTitle or Count alone do not
  /// make a header render in the non-collapsible branch.
  /// </summary>
  private bool HasHead => Title is not null || TitleContent is not null || Actions is not null;
  /// <summary>
  /// With Id "billing" this gives "billing-title". Without Id it gives "sec-", then the 8-digit
  /// uid, then "-title".
  /// </summary>
  private string HeadingId => (Id ?? "sec-" + _uid) + "-title";

  protected override void BuildRenderTree(RenderTreeBuilder __builder)
  {
    // The collapsible branch uses sequence numbers 0–18 and the plain branch uses 19–29, so the
    // renderer's diff treats the two shapes as distinct elements. This branch always renders the
    // summary, even when HasHead is false, and sets no aria-labelledby.
    if (Collapsible)
    {
      __builder.OpenElement(0, "details");
      __builder.AddAttribute(1, "class", $"oxk-section collapsible {(Flush ? "flush" : "")} {CssClass}");
      __builder.AddAttribute(2, "id", Id);
      // Blazor renders a true bool as a bare attribute and leaves a false one out, so StartFolded
      // controls only the initial open state.
      __builder.AddAttribute(3, "open", !StartFolded);
      __builder.AddMultipleAttributes(4, Attributes);

      __builder.OpenElement(5, "summary");
      __builder.AddAttribute(6, "class", "oxk-section-head");
      __builder.OpenElement(7, "span");
      __builder.AddAttribute(8, "class", "oxk-fold");
      __builder.AddAttribute(9, "aria-hidden", "true");
      __builder.OpenComponent<Icon>(10);
      __builder.AddComponentParameter(11, "Name", "chevron-down");
      __builder.AddComponentParameter(12, "Size", 18);
      __builder.CloseComponent();
      __builder.CloseElement();
      __builder.AddMarkupContent(13, "\n");
      __builder.AddContent(14, HeadInner);
      __builder.CloseElement();

      __builder.AddMarkupContent(15, "\n");
      __builder.OpenElement(16, "div");
      __builder.AddAttribute(17, "class", "oxk-section-body");
      __builder.AddContent(18, ChildContent);
      __builder.CloseElement();

      __builder.CloseElement();
      return;
    }

    __builder.OpenElement(19, "section");
    __builder.AddAttribute(20, "class", $"oxk-section {(Flush ? "flush" : "")} {(Plain ? "plain" : "")} {CssClass}");
    __builder.AddAttribute(21, "id", Id);
    // Set only when a plain Title exists. When Title is null the attribute value is null and
    // Blazor omits it, even if TitleContent or Actions make a header.
    __builder.AddAttribute(22, "aria-labelledby", HasHead && Title is not null ? HeadingId : null);
    __builder.AddMultipleAttributes(23, Attributes);
    if (HasHead)
    {
      __builder.OpenElement(24, "header");
      __builder.AddAttribute(25, "class", "oxk-section-head");
      __builder.AddContent(26, HeadInner);
      __builder.CloseElement();
    }
    __builder.OpenElement(27, "div");
    __builder.AddAttribute(28, "class", "oxk-section-body");
    __builder.AddContent(29, ChildContent);
    __builder.CloseElement();
    __builder.CloseElement();
  }

  /// <summary>
  /// Shared by both branches. Its own sequence numbers only need to be stable inside this fragment.
  /// </summary>
  private RenderFragment HeadInner => builder =>
  {
    if (Icon is not null)
    {
      builder.OpenElement(0, "span");
      builder.AddAttribute(1, "class", "oxk-section-icon " + KitCss.Tone(Tone));
      builder.AddAttribute(2, "aria-hidden", "true");
      builder.OpenComponent<Icon>(3);
      builder.AddComponentParameter(4, "Name", Icon);
      builder.AddComponentParameter(5, "Size", 18);
      builder.CloseComponent();
      builder.CloseElement();
    }

    builder.OpenElement(6, "div");
    builder.AddAttribute(7, "class", "oxk-section-title");
    // Only 3 selects h3; every other Level value, including the default 2, falls back to h2.
    if (Level == 3)
    {
      builder.OpenElement(8, "h3");
      builder.AddAttribute(9, "id", HeadingId);
      builder.AddContent(10, Title);
      builder.AddContent(11, TitleContent);
      builder.AddContent(12, CountBadge);
      builder.CloseElement();
    }
    else
    {
      builder.OpenElement(13, "h2");
      builder.AddAttribute(14, "id", HeadingId);
      builder.AddContent(15, Title);
      builder.AddContent(16, TitleContent);
      builder.AddContent(17, CountBadge);
      builder.CloseElement();
    }
    if (SubTitle is not null)
    {
      builder.OpenElement(18, "p");
      builder.AddAttribute(19, "class", "muted small");
      builder.AddContent(20, SubTitle);
      builder.CloseElement();
    }
    builder.CloseElement();

    if (Actions is not null)
    {
      builder.OpenElement(21, "div");
      builder.AddAttribute(22, "class", "oxk-section-actions");
      builder.AddContent(23, Actions);
      builder.CloseElement();
    }
  };

  /// <summary>
  /// Renders nothing when Count is null. A Count of 0 still shows a badge, formatted by
  /// Formats.Count.
  /// </summary>
  private RenderFragment CountBadge => builder =>
  {
    if (Count is int c)
    {
      builder.OpenElement(0, "span");
      builder.AddAttribute(1, "class", "count-badge");
      builder.AddContent(2, Formats.Count(c));
      builder.CloseElement();
    }
  };
}
