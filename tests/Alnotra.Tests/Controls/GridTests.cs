using Alnotra.Controls;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace Alnotra.Tests.Controls;

public class GridTests : ControlsContext
{
    private IRenderedComponent<OcEntryGrid<TestLine>> Grid(List<TestLine> items, int minLines = 1) =>
        Render<OcEntryGrid<TestLine>>(ps => ps
            .Add(p => p.Items, items)
            .Add(p => p.NewLine, () => new TestLine())
            .Add(p => p.CopyLine, l => new TestLine { Name = l.Name, Qty = l.Qty })
            .Add(p => p.IsBlank, l => l.Blank)
            .Add(p => p.MinLines, minLines)
            .Add(p => p.Columns, (RenderFragment)(b =>
            {
                Column(b, 0, "Name", l => l.Name is null ? "Name needed" : null);
                Column(b, 10, "Qty", l => l.Qty is > 0 ? null : "Above nought");
            })));

    private static void Column(RenderTreeBuilder b, int seq, string title, Func<TestLine, string?> validate)
    {
        b.OpenComponent<OcGridColumn<TestLine>>(seq);
        b.AddComponentParameter(seq + 1, "Title", title);
        b.AddComponentParameter(seq + 2, "Validate", validate);
        b.AddComponentParameter(seq + 3, "ChildContent", (RenderFragment<OcGridCell<TestLine>>)(cell => c =>
        {
            c.OpenElement(0, "input");
            c.AddAttribute(1, "aria-label", $"{title} {cell.Index + 1}");
            c.CloseElement();
        }));
        b.CloseComponent();
    }

    [Fact]
    public async Task Grid_keeps_its_floor_and_edits_lines_from_the_keyboard()
    {
        var items = new List<TestLine>();
        var cut = Grid(items, minLines: 2);
        var grid = cut.Instance;

        Assert.Equal(2, items.Count);
        Assert.Equal(["#", "Name", "Qty"], cut.FindAll("thead th").Take(3).Select(th => th.TextContent));
        Assert.IsAssignableFrom<DotNetObjectReference<OcEntryGrid<TestLine>>>(Module.VerifyInvoke("attachGrid").Arguments[1]);

        // Enter over a blank last line adds nothing; over a filled one it adds the next.
        Assert.Equal(-1, await grid.AddLineFromKeyboard());
        items[1].Name = "A";
        Assert.Equal(2, await grid.AddLineFromKeyboard());
        Assert.Equal(3, cut.FindAll("tbody tr").Count);

        // Ctrl+D on a blank line copies the one above into it; on line 1 it copies below.
        Assert.Equal(2, await grid.DuplicateFromKeyboard(2));
        Assert.Equal("A", items[2].Name);
        Assert.NotSame(items[1], items[2]);
        Assert.Equal(1, await grid.DuplicateFromKeyboard(0));
        Assert.Equal(4, items.Count);

        // Ctrl+Delete lands on the line that took the place, and stops at the floor.
        Assert.Equal(2, await grid.RemoveFromKeyboard(3));
        Assert.Equal(1, await grid.RemoveFromKeyboard(1));
        Assert.Equal(-1, await grid.RemoveFromKeyboard(0));
        Assert.Equal(2, items.Count);
        Assert.All(cut.FindAll("button.oc-icon-btn--danger"), b => Assert.True(b.HasAttribute("disabled")));

        // The Add button adds a line and asks for the caret in it.
        cut.Find("button.oc-grid__add").Click();
        Assert.Equal(3, items.Count);
        Assert.Equal(2, Module.VerifyInvoke("focusRow").Arguments[1]);
    }

    [Fact]
    public async Task Grid_shows_an_error_once_left_and_every_error_on_check()
    {
        var items = new List<TestLine> { new() { Name = "A" }, new() };
        var cut = Grid(items);
        var grid = cut.Instance;

        Assert.Empty(cut.FindAll(".oc-cell__error"));
        // Leaving the first line's Qty cell shows its rule; the Name cell, which passes, shows none.
        cut.FindAll("tr[data-oc-row='0'] td")[2].FocusOut();
        Assert.Equal("Above nought", cut.Find(".oc-cell__error").TextContent);

        // Check shows all of them, skips the blank line, and asks for the caret on the first.
        items[0].Name = null;
        items[0].Qty = 0;
        Assert.False(await cut.InvokeAsync(grid.ValidateAsync));
        Assert.Equal([new OcGridError(0, "Name", "Name needed"), new OcGridError(0, "Qty", "Above nought")], grid.Errors);
        Assert.Equal(2, cut.FindAll(".oc-cell--invalid").Count);
        Module.VerifyInvoke("focusInvalid");

        items[0].Name = "A";
        items[0].Qty = 2;
        Assert.True(await cut.InvokeAsync(grid.ValidateAsync));
        Assert.Empty(cut.FindAll(".oc-cell__error"));

        // A new list is a new sheet: no marks carried over.
        cut.Render(ps => ps.Add(p => p.Items, new List<TestLine> { new() { Qty = 1 } }));
        Assert.Empty(cut.FindAll(".oc-cell__error"));
        Assert.Single(grid.Errors);
    }
}
