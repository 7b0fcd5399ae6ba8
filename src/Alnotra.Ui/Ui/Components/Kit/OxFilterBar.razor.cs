using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Alnotra.Controls;

namespace Alnotra.Ui.Components.Kit;

/// <summary>
/// The filter strip above a data grid — a <c>GET</c> form holding a search box (while
/// <see cref="SearchName"/> is set), any <see cref="ChildContent"/> filter controls (a <see cref="OxTextBox"/>/<see cref="OxSelect"/>
/// that carries its own <c>Label</c>), hidden carry-through fields and an
/// <see cref="Extra"/> block (a "from page" note…), with an Apply button and a Clear link that
/// shows only while <see cref="Active"/>.
/// </summary>
public class OxFilterBar : ComponentBase
{
    /// <summary>Optional <c>aria-label</c> for the search/filter landmark.</summary>
    [Parameter] public string? Label { get; set; } = "Filters";

    /// <summary>The URL the form submits to (the current page).</summary>
    [Parameter] public string? Action { get; set; }

    /// <summary>The current search value — pre-fills the search box.</summary>
    [Parameter] public string? SearchValue { get; set; }

    /// <summary>The <c>name</c> attribute of the search box field (so controllers bind it).</summary>
    [Parameter] public string? SearchName { get; set; } = "q";

    /// <summary>Placeholder for the search box.</summary>
    [Parameter] public string? SearchPlaceholder { get; set; } = "Search";

    /// <summary>Accessible label for the search box.</summary>
    [Parameter] public string? SearchLabel { get; set; } = "Search";

    /// <summary>The filter controls (a <see cref="OxTextBox"/> / <see cref="OxSelect"/>, each with its own Label).</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>Hidden fields that must survive submit (sort, page size…).</summary>
    [Parameter] public RenderFragment? Hidden { get; set; }

    /// <summary>Extra block inside the form — a "from page" note…</summary>
    [Parameter] public RenderFragment? Extra { get; set; }

    /// <summary>The Apply button's text.</summary>
    [Parameter] public string? ApplyText { get; set; } = "Apply";

    /// <summary>
    /// URL to reset all filters (e.g. <c>asp-page="Index"</c> with no route/query); when non-null
    /// <em>and</em> <see cref="Active"/> is true, a <c>Clear</c> link is rendered — so the link can
    /// never appear when there's nothing to clear.
    /// </summary>
    [Parameter] public string? ClearHref { get; set; }

    /// <summary>Whether any filter/search is currently applied (drives the Clear link).</summary>
    [Parameter] public bool Active { get; set; }

    /// <summary>Extra classes on the outer <c>&lt;form&gt;</c>.</summary>
    [Parameter] public string? CssClass { get; set; }

    /// <summary>
    /// Sequence numbers are fixed per source position, not per output element. Conditional blocks
    /// keep their own numbers, so showing or hiding the search box never shifts the Apply button's
    /// identity during diffing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenElement(0, "form");
        // A null CssClass leaves a trailing space in the class list, which browsers ignore.
        b.AddAttribute(1, "class", "oxk-filterbar " + CssClass);
        // GET puts every filter in the query string, so a filtered page can be bookmarked and
        // Clear only has to navigate to ClearHref.
        b.AddAttribute(2, "method", "get");
        b.AddAttribute(3, "action", Action);
        b.AddAttribute(4, "role", "search");
        b.AddAttribute(5, "aria-label", Label);
        // SearchName defaults to "q". Passing null removes the search box entirely, leaving only
        // the ChildContent filters.
        if (SearchName != null)
        {
            b.OpenElement(6, "div");
            b.AddAttribute(7, "class", "oxk-filter-search");
            b.OpenComponent<OxTextBox>(8);
            b.AddComponentParameter(9, "Name", SearchName);
            // The id is derived from the field name, e.g. "q" gives "q-filter". Two bars on one
            // page with the same SearchName would therefore share an id.
            b.AddComponentParameter(10, "Id", SearchName + "-filter");
            b.AddComponentParameter(11, "Type", "search");
            b.AddComponentParameter(12, "Value", SearchValue);
            b.AddComponentParameter(13, "Placeholder", SearchPlaceholder);
            b.AddComponentParameter(14, "PrefixIcon", "search");
            b.AddComponentParameter(15, "Label", SearchLabel);
            b.AddComponentParameter(16, "HideLabel", true);
            b.AddComponentParameter(17, "AutoComplete", "off");
            b.CloseComponent();
            b.CloseElement();
        }
        if (ChildContent != null)
        {
            b.OpenElement(18, "div");
            b.AddAttribute(19, "class", "oxk-filter-items");
            b.AddContent(20, ChildContent);
            b.CloseElement();
        }
        // Hidden sits inside the form so its fields are sent with the GET. A null fragment renders
        // nothing.
        b.AddContent(21, Hidden);
        b.AddMarkupContent(22, "\n    ");
        b.OpenElement(23, "div");
        b.AddAttribute(24, "class", "oxk-filter-actions");
        b.OpenComponent<OxButton>(25);
        b.AddComponentParameter(26, "Type", "submit");
        b.AddComponentParameter(27, "Text", ApplyText);
        b.AddComponentParameter(28, "Icon", "filter");
        b.AddComponentParameter(29, "Variant", ButtonVariant.Secondary);
        b.CloseComponent();
        // Both conditions are required. A ClearHref alone shows nothing until Active is true.
        if (ClearHref != null && Active)
        {
            b.OpenComponent<OxButton>(30);
            b.AddComponentParameter(31, "Href", ClearHref);
            b.AddComponentParameter(32, "Text", "Clear");
            b.AddComponentParameter(33, "Variant", ButtonVariant.Quiet);
            b.CloseComponent();
        }
        // Extra renders inside the actions row, after the Apply and Clear buttons.
        b.AddContent(34, Extra);
        b.CloseElement(); // oxk-filter-actions
        b.CloseElement(); // form
    }
}
