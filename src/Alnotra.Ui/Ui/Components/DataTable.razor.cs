using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components;

/// <summary>A typed table with an empty state and the standard paging footer.</summary>
/// <remarks>
/// The body is a <c>RenderFragment&lt;TItem&gt;</c> rather than column definitions on purpose:
/// a slot per row means the markup a dev sees while debugging is the markup that ends up in the
/// browser, not a dispatcher over column metadata.
/// <para>The empty state spans <see cref="Columns" /> columns, so a dev cannot ship a table with a
/// header and an unexplained hole in it.</para>
/// </remarks>
public class DataTable<TItem> : ComponentBase
{
    /// <summary>Whether the caption is visible. It is always <i>present</i> -- screen readers lean on it.</summary>
    [Parameter]
    public bool ShowCaption { get; set; }

    /// <summary>The header row's cells. A <c>RenderFragment</c>, not a child, so the dev can use real <c>&lt;th&gt;</c>s.</summary>
    [Parameter]
    [EditorRequired]
    public RenderFragment Header { get; set; } = default!;

    /// <summary>Renders one row. Called once per item, in the order <c>Items</c> gives.</summary>
    [Parameter]
    [EditorRequired]
    public RenderFragment<TItem> Row { get; set; } = default!;

    /// <summary>Content for the empty row, typically a link that clears the filters. Optional.</summary>
    [Parameter]
    public RenderFragment? EmptyAction { get; set; }

    /// <summary>Total rows across all pages. Drives the pager; with zero the pager is omitted.</summary>
    [Parameter]
    public int Total { get; set; }

    /// <summary>Builds the link for a page. Leave null to omit the pager.</summary>
    [Parameter]
    public Func<int, string>? HrefForPage { get; set; }

    /// <summary>The page to show.</summary>
    [Parameter]
    public int Page { get; set; } = 1;

    /// <summary>Rows per page. The caller is the one doing <c>.Skip().Take()</c> — it owns the page.</summary>
    [Parameter]
    public int PageSize { get; set; } = 25;

    /// <summary>The rows on this page.</summary>
    [Parameter]
    [EditorRequired]
    public IReadOnlyList<TItem> Items { get; set; } = Array.Empty<TItem>();

    /// <summary>Caption element's caption. Always required: screen readers lean on it.</summary>
    [Parameter]
    [EditorRequired]
    public string Caption { get; set; } = "";

    /// <summary>The empty row's <c>colspan</c>. Set it to the header's cell count.</summary>
    [Parameter]
    public int Columns { get; set; } = 1;

    /// <summary>The empty row's message. Defaults to the suite's neutral one.</summary>
    [Parameter]
    public string EmptyText { get; set; } = "Nothing here yet.";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "oui-table-wrap");

        builder.OpenElement(2, "table");
        builder.AddAttribute(3, "class", "oui-table");

        builder.OpenElement(4, "caption");
        // A null class omits the attribute. The caption is always present, and only ShowCaption
        // decides whether it stays visually hidden.
        builder.AddAttribute(5, "class", ShowCaption ? null : "oui-sr");
        builder.AddContent(6, Caption);
        builder.CloseElement();

        builder.OpenElement(7, "thead");
        builder.OpenElement(8, "tr");
        // Header lands inside a single tr, so it should contain only th cells.
        builder.AddContent(9, Header);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(10, "tbody");
        // Items must not be null; it is read here with no check. An empty list takes the
        // empty-state branch.
        if (Items.Count == 0)
        {
            builder.OpenElement(11, "tr");
            builder.OpenElement(12, "td");
            // Columns defaults to 1. It must equal the header's cell count, or the empty row
            // covers only part of the table.
            builder.AddAttribute(13, "colspan", Columns);
            builder.OpenComponent<EmptyState>(14);
            builder.AddComponentParameter(15, "Text", EmptyText);
            // EmptyAction is passed as EmptyState's ChildContent. When null, nothing renders under
            // the message.
            builder.AddAttribute(16, "ChildContent", (RenderFragment)(inner => inner.AddContent(17, EmptyAction)));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            foreach (var item in Items)
            {
                // Every row shares sequence 18 and no tr is opened here, so Row must render its
                // own tr.
                builder.AddContent(18, Row(item));
            }
        }
        builder.CloseElement();

        builder.CloseElement();

        // The pager appears only with both a link builder and a positive Total. Page and PageSize
        // pass through unchecked.
        if (HrefForPage is not null && Total > 0)
        {
            builder.OpenComponent<Pager>(19);
            builder.AddComponentParameter(20, "Page", Page);
            builder.AddComponentParameter(21, "PageSize", PageSize);
            builder.AddComponentParameter(22, "Total", Total);
            builder.AddComponentParameter(23, "HrefForPage", HrefForPage);
            builder.CloseComponent();
        }

        builder.CloseElement();
    }
}
