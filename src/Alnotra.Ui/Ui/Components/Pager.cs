using System;
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components;

/// <summary>
/// The paging footer under a table: previous and next links around "Page 2 of 5". Links, not
/// buttons, because turning the page is a navigation the caller builds with <see cref="HrefForPage"/>.
/// </summary>
public class Pager : ComponentBase
{
    /// <summary>The page shown, from 1.</summary>
    [Parameter] public int Page { get; set; } = 1;

    /// <summary>Rows per page.</summary>
    [Parameter] public int PageSize { get; set; } = 25;

    /// <summary>Rows across all pages.</summary>
    [Parameter] public int Total { get; set; }

    /// <summary>Builds the link for a page.</summary>
    [Parameter, EditorRequired] public Func<int, string> HrefForPage { get; set; } = null!;

    /// <summary>
    /// At least one page; a zero or negative page size counts as one row a page rather than
    /// dividing by zero.
    /// </summary>
    private int Pages => Math.Max(1, (Total + Math.Max(1, PageSize) - 1) / Math.Max(1, PageSize));

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "nav");
        builder.AddAttribute(1, "class", "oui-pager");
        builder.AddAttribute(2, "aria-label", "Pages");

        // The first page has nowhere to go back to, so its previous link is a disabled span.
        if (Page > 1)
        {
            builder.OpenElement(3, "a");
            builder.AddAttribute(4, "href", HrefForPage(Page - 1));
            builder.AddAttribute(5, "rel", "prev");
            builder.AddContent(6, "‹ Previous");
            builder.CloseElement();
        }
        else
        {
            builder.AddMarkupContent(7, "<span aria-disabled=\"true\">‹ Previous</span>");
        }

        builder.OpenElement(8, "span");
        builder.AddAttribute(9, "class", "oui-pager-at");
        builder.AddContent(10, string.Format(CultureInfo.InvariantCulture, "Page {0} of {1} · {2} rows", Page, Pages, Formats.Count(Total)));
        builder.CloseElement();

        if (Page < Pages)
        {
            builder.OpenElement(11, "a");
            builder.AddAttribute(12, "href", HrefForPage(Page + 1));
            builder.AddAttribute(13, "rel", "next");
            builder.AddContent(14, "Next ›");
            builder.CloseElement();
        }
        else
        {
            builder.AddMarkupContent(15, "<span aria-disabled=\"true\">Next ›</span>");
        }

        builder.CloseElement();
    }
}
