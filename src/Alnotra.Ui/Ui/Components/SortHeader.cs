using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components;

/// <summary>
/// A column heading that sorts: the label is a link that turns the page over to the
/// same page sorted another way, and the current sort says which arrow means
/// anything. <c>aria-sort</c> so a screen reader announces it like the header it is.
/// </summary>
/// <remarks>
/// A link rather than a button, because turning the page over is exactly what a link
/// is, and it means there is nothing to script.
/// </remarks>
public class SortHeader : ComponentBase
{
    [Parameter, EditorRequired] public string Label { get; set; } = "";

    /// <summary>The server's sort key for this column, as the list takes it.</summary>
    [Parameter, EditorRequired] public string Key { get; set; } = "";

    /// <summary>The sort currently applied, for this column's arrow and <c>aria-sort</c>.</summary>
    [Parameter] public string? Current { get; set; }

    /// <summary>Whether the current sort is descending.</summary>
    [Parameter] public bool Descending { get; set; }

    /// <summary>The link for a given key and direction.</summary>
    [Parameter, EditorRequired] public Func<string, bool, string> HrefForSort { get; set; } = null!;

    /// <summary>Extra class, for the cell's alignment.</summary>
    [Parameter] public string? Class { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "th");
        builder.AddAttribute(1, "scope", "col");
        // A null Class leaves the attribute out.
        builder.AddAttribute(2, "class", Class);
        // Only the column whose Key equals Current gets a direction; every other column says none.
        builder.AddAttribute(3, "aria-sort",
            Current == Key ? (Descending ? "descending" : "ascending") : "none");
        builder.OpenElement(4, "a");
        // The bool asks for descending. Clicking the column sorted ascending asks for descending.
        // Any other column, or this one when already descending, asks for ascending.
        builder.AddAttribute(5, "href", HrefForSort(Key, Current == Key && !Descending));
        builder.AddContent(6, Label);
        builder.CloseElement();
        builder.CloseElement();
    }
}
