using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Alnotra.Controls.Services;

namespace Alnotra.Controls;

partial class OcEntryGrid<TLine>
{
    // ------------------------------------------------------------------
    // The caret and the columns.
    // ------------------------------------------------------------------

    private ElementReference _root;
    /// <summary>
    /// Created once on attach and disposed in DisposeAsync after the script is detached.
    /// </summary>
    private DotNetObjectReference<OcEntryGrid<TLine>>? _self;
    private bool _columnsChanged;
    /// <summary>
    /// Used instead of firstRender and set before the await, so a render that finishes while
    /// attachGrid is pending does not attach a second time.
    /// </summary>
    private bool _attached;

    /// <summary>A column has changed; the grid renders once more after this pass.</summary>
    internal void ColumnChanged()
    {
        _columnsChanged = true;
    }

    internal void AddColumn(OcGridColumn<TLine> column)
    {
        // Registration order is column order: the header and cells loop over _columns as added.
        _columns.Add(column);
        _columnsChanged = true;
    }

    internal void RemoveColumn(OcGridColumn<TLine> column)
    {
        // Only an actual removal asks for another render.
        if (_columns.Remove(column))
        {
            _columnsChanged = true;
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (!_attached)
        {
            _attached = true;

            _self = DotNetObjectReference.Create(this);
            await JsSafe.RunAsync(async () => await Js.InvokeVoidAsync("attachGrid", _root, _self));
        }

        // Columns register while the grid renders, so the rows drawn in that pass did not have
        // them yet; render once more.
        if (_columnsChanged)
        {
            // Cleared before StateHasChanged. Otherwise every after-render would request another
            // render, with no end.
            _columnsChanged = false;
            StateHasChanged();
        }
    }

    /// <summary>Puts the caret in a line's nth field — the new line's 0th, most often.</summary>
    public ValueTask FocusLineAsync(int index, int field = 0) =>
        Js.InvokeVoidAsync("focusRow", _root, index, field);

    /// <summary>The Add button: adds a line and puts the caret in its first <i>field</i>.</summary>
    private async Task AddFromButtonAsync()
    {
        // The new line is always last, so the index is Items.Count - 1.
        var index = await AddLineAsync();
        await JsSafe.RunAsync(async () => await FocusLineAsync(index));
    }

    // ------------------------------------------------------------------
    // Lines. Public, so the page's own buttons drive exactly what the keyboard does.
    // ------------------------------------------------------------------

    /// <summary>Appends a line made by <see cref="NewLine"/>. Returns its index.</summary>
    public async Task<int> AddLineAsync()
    {
        Items.Add(NewLine());
        // The list reference is unchanged, so the OnParametersSet this may trigger keeps the touch
        // marks.
        await ItemsChanged.InvokeAsync();
        StateHasChanged();

        return Items.Count - 1;
    }

    /// <summary>
    /// Copies a line with <see cref="CopyLine"/> to just below its own.
    /// <b>Returns the index of that line, or -1.</b>
    /// </summary>
    /// <remarks>
    /// On a blank line the copy lands on it in place instead — by the same reasoning as Enter: the
    /// line is empty. The source is the line <i>above</i> it, since duplicating a blank line is not
    /// what anybody means; line 1 has nothing above it, so it is copied below itself.
    /// </remarks>
    public async Task<int> DuplicateAsync(int index)
    {
        if (CopyLine is null || index < 0 || index >= Items.Count)
        {
            return -1;
        }

        int landed;
        if (index > 0 && IsBlank?.Invoke(Items[index]) == true)
        {
            // The replaced line leaves the list, so its marks go. The copy starts untouched.
            _touched.Remove(Items[index]);
            Items[index] = CopyLine(Items[index - 1]);
            landed = index;
        }
        else
        {
            Items.Insert(index + 1, CopyLine(Items[index]));
            landed = index + 1;
        }

        await ItemsChanged.InvokeAsync();
        StateHasChanged();
        return landed;
    }

    /// <summary>
    /// Removes a line. Returns the index of the one that takes its place, or of the last one, or -1
    /// if there was nothing to remove.
    /// </summary>
    /// <remarks>
    /// Removing below the floor fills it back up, so the 'at least one line' promise holds without
    /// the caller having to know it.
    /// </remarks>
    public async Task<int> RemoveAsync(int index)
    {
        if (index < 0 || index >= Items.Count)
        {
            return -1;
        }

        // Marks are dropped while the line can still be reached by index.
        _touched.Remove(Items[index]);
        Items.RemoveAt(index);

        while (Items.Count < MinLines)
        {
            Items.Add(NewLine());
        }

        await ItemsChanged.InvokeAsync();
        StateHasChanged();

        // For example, removing index 2 of 3 leaves 2 lines and returns 1. With MinLines 0,
        // removing the only line returns -1.
        return Math.Min(index, Items.Count - 1);
    }

    /// <summary>
    /// Enter on the last row: the cursor is in the last field of the last line, where Enter means
    /// <i>that's this line done</i>. Returns the new line's index, or -1.
    /// </summary>
    [JSInvokable]
    public async Task<int> AddLineFromKeyboard()
    {
        var landed = -1;

        // Script calls arrive outside the renderer's context. InvokeAsync runs the change where
        // StateHasChanged and the list edits are allowed.
        await InvokeAsync(async () =>
        {
            // An Enter over a blank last line adds nothing. Stamping out blank lines is how a
            // grid full of nothing gets saved.
            if (Items.Count > 0 && IsBlank?.Invoke(Items[^1]) == true)
            {
                return;
            }

            landed = await AddLineAsync();
        });

        return landed;
    }

    /// <summary>
    /// Ctrl+D on line <paramref name="index"/>: copy it.
    /// Returns the index it landed on, or -1 if the grid has no way to copy its line.
    /// </summary>
    [JSInvokable]
    public async Task<int> DuplicateFromKeyboard(int index)
    {
        var landed = -1;

        await InvokeAsync(async () => landed = await DuplicateAsync(index));
        return landed;
    }

    /// <summary>
    /// Ctrl+Delete on line <paramref name="index"/>: remove it when the floor allows, and tell
    /// the caller which index the caret landed on (-1 if it did not).
    /// </summary>
    [JSInvokable]
    public async Task<int> RemoveFromKeyboard(int index)
    {
        var landed = -1;

        await InvokeAsync(async () =>
        {
            // At the floor nothing is removed and -1 is returned, so the script leaves the caret
            // where it is.
            if (Items.Count <= MinLines)
            {
                return;
            }

            landed = await RemoveAsync(index);
        });

        return landed;
    }

    public async ValueTask DisposeAsync()
    {
        // Only detach what was attached. The reference is disposed after detaching, so the script
        // stops calling into a disposed object.
        if (_attached)
        {
            await JsSafe.RunAsync(async () => await Js.InvokeVoidAsync("detachGrid", _root));
        }

        _self?.Dispose();
    }
}
