using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Alnotra.Controls;

namespace Alnotra.Ui.Components.Kit;

/// <summary>
/// The data grid — a toolbar-titled card over a <c>.oui-table</c>: a card header (icon ·
/// title + live <see cref="Formats.Count"/> badge · sub-title · a client-side "Find…" box that only
/// appears above <see cref="FindFrom"/> rows · <see cref="Actions"/>), a scrollable table,
/// an <c>empty</c> state, optional
/// <see cref="RowActions"/> as a last column, a <see cref="Muted"/>
/// (<c>oxg-muted</c>) row state and a <see cref="Footer"/>. Declare the columns
/// with <see cref="OxGridColumn{TItem}"/> children; numeric alignment is a column property.
/// </summary>
/// <typeparam name="TItem">The row model.</typeparam>
public class OxGrid<TItem> : ComponentBase
{
    /// <summary>
    /// Each instance gets eight hex characters of a new Guid, e.g. "grid-3f2a9c1b". This keeps ids
    /// distinct when several grids share a page, unless Id overrides it.
    /// </summary>
    private readonly string _uid = "grid-" + Guid.NewGuid().ToString("N")[..8];

    /// <summary>The rows.</summary>
    [Parameter, EditorRequired] public IReadOnlyList<TItem> Items { get; set; } = Array.Empty<TItem>();

    /// <summary>The columns (<see cref="OxGridColumn{TItem}"/> children, display order).</summary>
    [Parameter, EditorRequired] public IReadOnlyList<OxGridColumn<TItem>> Columns { get; set; } = Array.Empty<OxGridColumn<TItem>>();

    /// <summary>An optional toolbar title — omit for a bare (unchromed) grid.</summary>
    [Parameter] public string? Title { get; set; }

    /// <summary>Sub-title under the title (small, muted).</summary>
    [Parameter] public string? SubTitle { get; set; }

    /// <summary>An optional icon, a small tile before the title (e.g. "stack").</summary>
    [Parameter] public string? Icon { get; set; }

    /// <summary>Toolbar actions on the right (an <see cref="OxMenu"/>, a button…).</summary>
    [Parameter] public RenderFragment? Actions { get; set; }

    /// <summary>The row-actions cell, appended as the final column (row links, small actions).</summary>
    [Parameter] public RenderFragment<TItem>? RowActions { get; set; }

    /// <summary>Marks a row that is no longer current (superseded, expired…).</summary>
    [Parameter] public Func<TItem, bool>? Muted { get; set; }

    /// <summary>An optional footer under the table (a summary, an export note…).</summary>
    [Parameter] public RenderFragment? Footer { get; set; }

    /// <summary>No card chrome — the grid renders as a bare <c>.oui-table</c> inside the parent card.</summary>
    [Parameter] public bool Bare { get; set; }

    /// <summary>Screen-reader table caption, used when there is no <see cref="Title"/>.</summary>
    [Parameter] public string? Caption { get; set; } = "Table";

    /// <summary>Text for the empty state.</summary>
    [Parameter] public string? EmptyText { get; set; } = "Nothing here yet.";

    /// <summary>Render the client-side "Find…" box once <see cref="Items"/> exceeds <see cref="FindFrom"/>.</summary>
    [Parameter] public bool Findable { get; set; } = true;

    /// <summary>The row count above which the find box appears. Default 6.</summary>
    [Parameter] public int FindFrom { get; set; } = 6;

    /// <summary>Placeholder of the find box.</summary>
    [Parameter] public string? FindPlaceholder { get; set; } = "Find…";

    /// <summary>Overrides the grid's instance id (row-find wiring + the title <c>aria-labelledby</c>).</summary>
    [Parameter] public string? Id { get; set; }

    /// <summary>Extra classes on the card/wrap.</summary>
    [Parameter] public string? CssClass { get; set; }

    /// <summary>
    /// Every derived id uses this value: the section, the "-title" heading and the "-rows" tbody
    /// the find box targets. Changing Id therefore moves all of them together.
    /// </summary>
    private string GridId => Id ?? _uid;
    /// <summary>
    /// Bare suppresses the header even when Title is set. Icon or SubTitle alone never produce a
    /// header.
    /// </summary>
    private bool HasHead => !Bare && (Title != null || Actions != null);
    /// <summary>
    /// This is the colspan for the empty and no-match rows. For example, 4 columns plus RowActions
    /// gives 5.
    /// </summary>
    private int ColumnCount => Columns.Count + (RowActions is not null ? 1 : 0);

    /// <summary>
    /// Empty parts are dropped so the class list has no stray spaces. End alignment, no wrap and
    /// HideOnMobile give "num oxg-nowrap oxg-hide-sm". The same classes go on th and td, so headers
    /// line up with their cells.
    /// </summary>
    private static string CellCss(OxGridColumn<TItem> c) => string.Join(' ', new[]
    {
        c.Align switch { OxAlign.End => "num", OxAlign.Center => "oxg-center", _ => "" },
        c.Wrap ? "oxg-wrap-text" : "oxg-nowrap",
        c.HideOnMobile ? "oxg-hide-sm" : ""
    }.Where(x => x.Length > 0));

    /// <summary>
    /// Each cell is its own fragment, so sequence numbers 88 to 100 only need to be unique within
    /// it.
    /// </summary>
    private static RenderFragment Cell(OxGridColumn<TItem> c, TItem item) => b =>
    {
        // Text and Sub are evaluated only when there is no Template. With a Template, the sub line
        // never appears.
        var text = c.Template is null ? c.Text(item) : null;
        var sub = c.Template is null ? c.Sub?.Invoke(item) : null;

        // The order sets precedence: a Template wins, then blank text becomes a muted dash, then
        // status, then strong, then plain.
        if (c.Template is not null)
            b.AddContent(88, c.Template(item));
        else if (string.IsNullOrWhiteSpace(text))
            b.AddMarkupContent(89, """<span class="muted">—</span>""");
        else if (c.IsStatus)
        {
            b.OpenComponent<OxStatus>(90);
            b.AddComponentParameter(91, "Value", text);
            b.CloseComponent();
        }
        else if (c.Strong)
        {
            b.OpenElement(92, "strong");
            b.AddAttribute(93, "class", c.Mono ? "mono" : null);
            b.AddContent(94, text);
            b.CloseElement();
        }
        else
        {
            b.OpenElement(95, "span");
            b.AddAttribute(96, "class", c.Mono ? "mono" : null);
            b.AddContent(97, text);
            b.CloseElement();
        }

        // The sub line also appears under the dash when the main text is blank but Sub has a
        // value.
        if (!string.IsNullOrWhiteSpace(sub))
        {
            b.OpenElement(98, "div");
            b.AddAttribute(99, "class", "small muted oxg-sub");
            b.AddContent(100, sub);
            b.CloseElement();
        }
    };

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenElement(0, "section");
        b.AddAttribute(1, "class", "oxg-card " + (Bare ? "bare" : "") + " " + CssClass);
        b.AddAttribute(2, "id", GridId);
        // This is set only when the header exists, since the "-title" element is rendered only
        // then. A null value omits the attribute.
        b.AddAttribute(3, "aria-labelledby", HasHead ? GridId + "-title" : null);

        if (HasHead)
        {
            b.OpenElement(4, "header");
            b.AddAttribute(5, "class", "oxg-head");

            if (Icon is not null)
            {
                b.OpenElement(6, "span");
                b.AddAttribute(7, "class", "oxk-section-icon");
                b.AddAttribute(8, "aria-hidden", "true");
                b.OpenComponent<Icon>(9);
                b.AddComponentParameter(10, "Name", Icon);
                b.AddComponentParameter(11, "Size", 18);
                b.CloseComponent();
                b.CloseElement();
            }

            b.OpenElement(12, "div");
            b.AddAttribute(13, "class", "oxg-title");
            b.OpenElement(14, "h2");
            b.AddAttribute(15, "id", GridId + "-title");
            b.AddContent(16, Title);
            b.AddContent(17, " ");
            b.OpenElement(18, "span");
            b.AddAttribute(19, "class", "count-badge");
            // The badge counts all of Items, not the rows left visible by the client find box.
            b.AddContent(20, Formats.Count(Items.Count));
            b.CloseElement();
            b.CloseElement();
            if (SubTitle is not null)
            {
                b.OpenElement(21, "p");
                b.AddAttribute(22, "class", "muted small");
                b.AddContent(23, SubTitle);
                b.CloseElement();
            }
            b.CloseElement();

            b.AddMarkupContent(24, "\n            ");
            b.OpenElement(25, "div");
            b.AddAttribute(26, "class", "oxg-tools");

            // With the default FindFrom of 6, the box first appears at 7 rows. It lives in the
            // header, so a Bare grid or one without Title or Actions never gets it.
            if (Findable && Items.Count > FindFrom)
            {
                b.OpenElement(27, "label");
                b.AddAttribute(28, "class", "oxg-find");
                b.OpenComponent<Icon>(29);
                b.AddComponentParameter(30, "Name", "search");
                b.AddComponentParameter(31, "Size", 16);
                b.CloseComponent();
                b.AddMarkupContent(32, "\n                        ");
                b.OpenElement(33, "input");
                b.AddAttribute(34, "type", "search");
                b.AddAttribute(35, "placeholder", FindPlaceholder);
                b.AddAttribute(36, "aria-label", "Find in " + Title);
                // This must equal the tbody id set below (GridId + "-rows"), or the find box has
                // no rows to filter.
                b.AddAttribute(37, "data-ox-grid-find", GridId + "-rows");
                b.AddAttribute(38, "autocomplete", "off");
                b.CloseElement();
                b.CloseElement();
            }

            b.AddContent(39, Actions);
            b.CloseElement(); // oxg-tools
            b.CloseElement(); // oxg-head
        }

        b.OpenElement(40, "div");
        b.AddAttribute(41, "class", "oxg-wrap");

        b.OpenElement(42, "table");
        b.AddAttribute(43, "class", "oui-table oxg-table");

        b.OpenElement(44, "caption");
        b.AddAttribute(45, "class", "oui-sr");
        // The screen-reader caption is always present. It uses Title when given, otherwise
        // Caption.
        b.AddContent(46, Title ?? Caption);
        b.CloseElement();

        b.AddMarkupContent(47, "\n            ");
        b.OpenElement(48, "thead");
        b.OpenElement(49, "tr");
        foreach (var c in Columns)
        {
            b.OpenElement(50, "th");
            b.AddAttribute(51, "scope", "col");
            b.AddAttribute(52, "class", CellCss(c));
            // Width is passed through as raw CSS, e.g. "120px" becomes "width:120px".
            b.AddAttribute(53, "style", c.Width is null ? null : "width:" + c.Width);
            b.AddContent(54, c.Header);
            b.CloseElement();
        }
        if (RowActions is not null)
            b.AddMarkupContent(55, """<th scope="col" class="oxg-act"><span class="oui-sr">Actions</span></th>""");
        b.CloseElement(); // tr
        b.CloseElement(); // thead

        b.AddMarkupContent(56, "\n            ");
        b.OpenElement(57, "tbody");
        b.AddAttribute(58, "id", GridId + "-rows");

        // With no rows, a single row spanning every column holds the empty state, and no no-match
        // row is rendered.
        if (Items.Count == 0)
        {
            b.OpenElement(59, "tr");
            b.AddAttribute(60, "class", "oxg-empty-row");
            b.OpenElement(61, "td");
            b.AddAttribute(62, "colspan", ColumnCount);
            b.OpenComponent<OxEmpty>(63);
            b.AddComponentParameter(64, "Text", EmptyText);
            // The empty state reuses the grid's icon, falling back to "inbox".
            b.AddComponentParameter(65, "Icon", Icon ?? "inbox");
            b.AddComponentParameter(66, "Compact", true);
            b.CloseComponent();
            b.CloseElement();
            b.CloseElement();
        }
        else
        {
            foreach (var item in Items)
            {
                b.OpenElement(67, "tr");
                // Comparing to true covers a null Muted delegate. Such rows get no class attribute
                // at all.
                b.AddAttribute(68, "class", Muted?.Invoke(item) == true ? "oxg-muted" : null);
                foreach (var c in Columns)
                {
                    b.OpenElement(69, "td");
                    b.AddAttribute(70, "class", CellCss(c));
                    // Copies the column header onto every body cell.
                    b.AddAttribute(71, "data-label", c.Header);
                    b.AddContent(72, Cell(c, item));
                    b.CloseElement();
                }
                if (RowActions is not null)
                {
                    b.OpenElement(73, "td");
                    b.AddAttribute(74, "class", "oxg-act");
                    b.OpenElement(75, "div");
                    b.AddAttribute(76, "class", "oxg-act-row");
                    b.AddContent(77, RowActions(item));
                    b.CloseElement();
                    b.CloseElement();
                }
                b.CloseElement(); // tr
            }

            // the client "no matches" row the find box toggles
            b.OpenElement(78, "tr");
            b.AddAttribute(79, "class", "oxg-nomatch");
            // A name-only attribute renders as a bare boolean "hidden". The row only exists when
            // there are items.
            b.AddAttribute(80, "hidden");
            b.OpenElement(81, "td");
            b.AddAttribute(82, "colspan", ColumnCount);
            b.AddAttribute(83, "class", "muted small");
            b.AddContent(84, "No rows match.");
            b.CloseElement();
            b.CloseElement();
        }

        b.CloseElement(); // tbody
        b.CloseElement(); // table
        b.CloseElement(); // oxg-wrap

        if (Footer is not null)
        {
            b.OpenElement(85, "footer");
            b.AddAttribute(86, "class", "oxg-foot");
            b.AddContent(87, Footer);
            b.CloseElement();
        }

        b.CloseElement(); // section
    }
}
