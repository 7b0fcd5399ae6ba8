/*
 * Renders a single-choice list of native radio inputs inside OxField, with the field marked as a
 * group. Each option becomes a label that holds its radio, a decorative dot, an optional image or
 * icon, and its text with an optional description. The checked state comes from comparing each
 * option's value with Value. The component attaches no change handler of its own.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Alnotra.Ui.Components.Kit;

/*
 * OxRadioGroup
 * Single-select group of native radio inputs styled as radio/logo cards.
 * The value is the radio's value attribute — ONE input per option, all sharing
 * `name`; the native radio group provides arrow-key navigation. Layouts: Row
 * (default), Column, Cards (Columns sets --cols).
 */
public class OxRadioGroup : OxInputBase
{
    /*
     * Each option renders a dot, then a logo (Image → <img>, Icon → <OxIcon>, else
     * nothing), then its text and optional description. The wrapping OxField is
     * told it holds a group.
     */

    // ---- Parameters ------------------------------------------------------
    [Parameter, EditorRequired] public IReadOnlyList<OxOption> Options { get; set; } = Array.Empty<OxOption>();
    [Parameter] public string? Value { get; set; }
    [Parameter] public RadioLayout Layout { get; set; }
    /// <summary>
    /// Columns is applied as --cols whenever it is set, whatever the Layout.
    /// </summary>
    [Parameter] public int? Columns { get; set; } // --cols for Cards

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<OxField>(0);
        builder.AddComponentParameter(1, "Css", FieldCss("oxi-radio"));
        builder.AddComponentParameter(2, "Label", Label);
        builder.AddComponentParameter(3, "Required", Required);
        builder.AddComponentParameter(4, "Hint", Hint);
        builder.AddComponentParameter(5, "Error", Error);
        builder.AddComponentParameter(6, "MessageId", MessageId);
        // No For or HideLabel is passed here, unlike the single-input fields; each radio gets its
        // own id instead.
        builder.AddComponentParameter(7, "Group", true);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)RenderList);
        builder.CloseComponent();
    }

    private void RenderList(RenderTreeBuilder builder)
    {
        // Row maps to row, Column to col and any other layout to cards. Because the enum name is
        // also prepended to the class list, Row yields "row row" and Column yields "column col".
        var layoutClass = Layout == RadioLayout.Row ? "row" : Layout == RadioLayout.Column ? "col" : "cards";

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "oxi-radio-list " + Layout.ToString().ToLowerInvariant() + " " + layoutClass);
        // A null style omits the attribute when Columns is unset.
        builder.AddAttribute(11, "style", Columns.HasValue ? $"--cols:{Columns}" : null);

        // An empty Options list, which is the default, renders an empty list div. Frames reuse the
        // same sequence numbers on each pass and carry no key, so options are matched by position
        // between renders.
        for (var index = 0; index < Options.Count; index++)
        {
            var option = Options[index];
            var selected = option.Value == Value;
            // Either the option's own Disabled or the group-wide Disabled disables the radio and
            // adds the off class.
            var off = option.Disabled || Disabled;

            builder.OpenElement(12, "label");
            builder.AddAttribute(13, "class", "oxi-radio-item " + (selected ? "on" : "") + " " + (off ? "off" : ""));

            builder.OpenElement(14, "input");
            builder.AddAttribute(15, "type", "radio");
            builder.AddAttribute(16, "class", "oxi-native");
            // Each id is the field id plus the option's index, so a FieldId of x gives x-0, x-1
            // and so on; reordering Options changes which option owns an id.
            builder.AddAttribute(17, "id", $"{FieldId}-{index}");
            // All the radios share Name, which makes the browser treat them as one group with a
            // single checked input.
            builder.AddAttribute(18, "name", Name);
            builder.AddAttribute(19, "value", option.Value);
            builder.AddAttribute(20, "checked", selected);
            builder.AddAttribute(21, "disabled", off);
            // Setting required on every radio is how native validation demands one choice within
            // the shared-name group.
            builder.AddAttribute(22, "required", Required);
            builder.AddAttribute(23, "aria-describedby", DescribedBy);
            builder.CloseElement();

            builder.AddMarkupContent(24, "\n                <span class=\"oxi-dot\" aria-hidden=\"true\"></span>");

            // Image takes precedence, and Icon is used only when Image is null.
            if (option.Image != null)
            {
                builder.OpenElement(25, "img");
                builder.AddAttribute(26, "class", "oxi-radio-logo");
                builder.AddAttribute(27, "src", option.Image);
                // alt is added without text, so screen readers skip the logo and the option's text
                // names the choice.
                builder.AddAttribute(28, "alt");
                builder.AddAttribute(29, "width", "40");
                builder.AddAttribute(30, "height", "40");
                builder.AddAttribute(31, "loading", "lazy");
                builder.CloseElement();
            }
            else if (option.Icon != null)
            {
                builder.OpenElement(32, "span");
                builder.AddAttribute(33, "class", "oxi-radio-icon");
                builder.AddAttribute(34, "aria-hidden", "true");
                builder.OpenComponent<Icon>(35);
                builder.AddComponentParameter(36, "Name", option.Icon);
                builder.AddComponentParameter(37, "Size", 20);
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.OpenElement(38, "span");
            builder.AddAttribute(39, "class", "oxi-check-text");
            builder.OpenElement(40, "span");
            builder.AddContent(41, option.Text);
            builder.CloseElement();
            if (option.Description != null)
            {
                builder.OpenElement(42, "small");
                builder.AddContent(43, option.Description);
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
