/*
 * Renders a native select inside the shared OxField wrapper, which receives the label, hint, error
 * and required state from OxInputBase. The options come from the Options list plus any
 * ChildContent. Options can be narrowed by group: when FilterBy is set, any option whose Group
 * differs from FilterValue is both hidden and disabled. Several behaviours are exposed as data
 * attributes on the select (auto-submit, filter key) for page scripts to act on.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

public class OxSelect : OxInputBase
{
  [Parameter] public string? Value { get; set; }
  [Parameter] public IReadOnlyList<OxOption>? Options { get; set; }
  [Parameter] public RenderFragment? ChildContent { get; set; }
  [Parameter] public string? Placeholder { get; set; }
  [Parameter] public string? PrefixIcon { get; set; }
  [Parameter] public bool Multiple { get; set; }
  [Parameter] public bool SubmitOnChange { get; set; }

  [Parameter] public string? FilterBy { get; set; }
  [Parameter] public string? FilterValue { get; set; }

  /// <summary>
  /// Only grouped options can be filtered out, and only while FilterBy is set. For example, with
  /// FilterBy "region" and FilterValue "eu", Group "us" is hidden, while Group "eu" and Group null
  /// stay visible.
  /// </summary>
  private bool Hidden(OxOption o) => FilterBy is not null && o.Group is not null && o.Group != FilterValue;

  protected override void BuildRenderTree(RenderTreeBuilder __builder)
  {
    __builder.OpenComponent<OxField>(0);
    __builder.AddComponentParameter(1, "Css", FieldCss("oxi-select"));
    __builder.AddComponentParameter(2, "Label", Label);
    __builder.AddComponentParameter(3, "HideLabel", HideLabel);
    __builder.AddComponentParameter(4, "For", FieldId);
    __builder.AddComponentParameter(5, "Required", Required);
    __builder.AddComponentParameter(6, "Hint", Hint);
    __builder.AddComponentParameter(7, "Error", Error);
    __builder.AddComponentParameter(8, "MessageId", MessageId);
    // The method group is cast to a RenderFragment so OxField renders the input box as its child
    // content.
    __builder.AddComponentParameter(9, "ChildContent", (RenderFragment)BoxContent);
    __builder.CloseComponent();
  }

  private void BoxContent(RenderTreeBuilder builder)
  {
    builder.OpenElement(0, "div");
    builder.AddAttribute(1, "class", "oxi-box");
    if (PrefixIcon is not null)
    {
      builder.OpenElement(2, "span");
      builder.AddAttribute(3, "class", "oxi-adorn");
      builder.OpenComponent<Icon>(4);
      builder.AddComponentParameter(5, "Name", PrefixIcon);
      builder.AddComponentParameter(6, "Size", 18);
      builder.CloseComponent();
      builder.CloseElement();
    }

    builder.OpenElement(7, "select");
    // Splatted first so that the explicit id, name, class and aria attributes below, which Blazor
    // applies later, take precedence over same-named unmatched attributes.
    builder.AddMultipleAttributes(8, Attributes);
    builder.AddAttribute(9, "id", FieldId);
    builder.AddAttribute(10, "name", Name);
    builder.AddAttribute(11, "class", "oxi-input oxk-select");
    builder.AddAttribute(12, "required", Required);
    // HTML select has no readonly attribute, so ReadOnly is mapped to disabled. Disabled controls
    // are not submitted with a form.
    builder.AddAttribute(13, "disabled", Disabled || ReadOnly);
    builder.AddAttribute(14, "multiple", Multiple);
    builder.AddAttribute(15, "aria-invalid", Invalid ? "true" : null);
    builder.AddAttribute(16, "aria-describedby", DescribedBy);
    // Null values make Blazor omit these data attributes entirely, rather than render them as
    // empty.
    builder.AddAttribute(17, "data-ox-autosubmit", SubmitOnChange ? "true" : null);
    builder.AddAttribute(18, "data-ox-filter-by", FilterBy);
    if (Placeholder is not null)
    {
      builder.OpenElement(19, "option");
      builder.AddAttribute(20, "value");
      // The placeholder submits an empty value and is preselected whenever Value is null or empty.
      builder.AddAttribute(21, "selected", string.IsNullOrEmpty(Value));
      builder.AddContent(22, Placeholder);
      builder.CloseElement();
    }
    if (Options is not null)
    {
      foreach (var o in Options)
      {
        builder.OpenElement(23, "option");
        builder.AddAttribute(24, "value", o.Value);
        // Selection is plain string equality against the single Value, so in Multiple mode at most
        // the options equal to that one string start selected.
        builder.AddAttribute(25, "selected", o.Value == Value);
        builder.AddAttribute(26, "disabled", o.Disabled || Hidden(o));
        builder.AddAttribute(27, "hidden", Hidden(o));
        builder.AddAttribute(28, "data-group", o.Group);
        builder.AddContent(29, o.Text);
        builder.CloseElement();
      }
    }
    builder.AddContent(30, ChildContent);
    builder.CloseElement();

    // The drop-down caret is drawn only for single selects, since a multiple select shows as a
    // list box.
    if (!Multiple)
    {
      builder.OpenElement(31, "span");
      builder.AddAttribute(32, "class", "oxi-adorn oxk-select-caret");
      builder.AddAttribute(33, "aria-hidden", "true");
      builder.OpenComponent<Icon>(34);
      builder.AddComponentParameter(35, "Name", "chevron-down");
      builder.AddComponentParameter(36, "Size", 16);
      builder.CloseComponent();
      builder.CloseElement();
    }
    builder.CloseElement();
  }
}
