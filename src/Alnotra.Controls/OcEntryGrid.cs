using Alnotra.Controls.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Alnotra.Controls;

/// <summary>
/// A grid for lines you <b>keep adding</b>: a sales invoice, a bill of materials, a journal voucher
/// — anything where the work is a list of similar rows, and the next row is almost always wanted.
/// <para>
/// The user is already on the grid when the task starts, and <b>Enter on the last line adds the
/// next one</b>. You own the lines, so you say what a new one looks like (<see cref="NewLine" />).
/// </para>
/// <para>
/// The column set is declared, not assumed: drop an <see cref="OcGridColumn{TLine}" /> per column
/// in <see cref="Columns" />.
/// </para>
/// </summary>
[CascadingTypeParameter(nameof(TLine))]
public partial class OcEntryGrid<TLine> : ComponentBase, IAsyncDisposable where TLine : class
{
    [Inject] private OcJs Js { get; set; } = null!;
    private readonly List<OcGridColumn<TLine>> _columns = [];

    /// <summary>The lines. You own this list; the grid adds and removes from it.</summary>
    [Parameter, EditorRequired] public IList<TLine> Items { get; set; } = null!;

    /// <summary>Fires when a line is added or removed, so a <c>@bind-Items</c> is kept in step.</summary>
    [Parameter] public EventCallback ItemsChanged { get; set; }

    /// <summary>
    /// Makes a blank line for the Add button and <see cref="MinLines" /> — the contract of this
    /// grid. The defaults a line should start from are its business, and so is how many lines
    /// there should be; the grid owns neither. <i>Required</i>, because a default the grid invented
    /// would be a rule you could not see.
    /// </summary>
    [Parameter, EditorRequired] public Func<TLine> NewLine { get; set; } = null!;

    /// <summary>
    /// Duplicates a line (<i>Ctrl+D</i> on a row, or its copy button). The grid cannot copy:
    /// <see cref="NewLine" /> only knows how to make a <i>blank</i>, which is what makes the
    /// Add/Remove buttons and <see cref="MinLines" /> possible without knowing your line's shape.
    /// Leaving this unset hides the copy button and disables the shortcut.
    /// </summary>
    [Parameter] public Func<TLine, TLine>? CopyLine { get; set; }

    /// <summary>
    /// Whether <i>Enter</i> on the last line may add another (<see cref="NewLine" />). The grid
    /// cannot know what counts as empty for your line — for a bill of materials an unpriced line is
    /// still a real line — so this decides it. Unset, nothing is "empty", so Enter always adds.
    /// A blank line is also left out of validation.
    /// </summary>
    [Parameter] public Func<TLine, bool>? IsBlank { get; set; }

    /// <summary>
    /// An extra CSS class for a row — a dimmed finished filter, a zero-valued line. The grid adds
    /// nothing; what makes a row look a certain way is yours to say.
    /// </summary>
    [Parameter] public Func<TLine, int, string>? RowClassFor { get; set; }

    /// <summary>
    /// The columns, declared through <see cref="OcGridColumn{TLine}" />. They are registered as
    /// they render, in order, so there is no array and no index — <c>&lt;OcGridColumn ...&gt;</c>
    /// is just another line of the grid.
    /// </summary>
    [Parameter] public RenderFragment? Columns { get; set; }

    /// <summary>Never fewer lines than this, with the rest filled by <see cref="NewLine" />. Default 1.</summary>
    [Parameter] public int MinLines { get; set; } = 1;

    /// <summary>Hide to drop the leading line-number column. Default true.</summary>
    [Parameter] public bool ShowLineNumbers { get; set; } = true;

    /// <summary>Hide to drop the Add button under the grid. Default true.</summary>
    [Parameter] public bool ShowAddButton { get; set; } = true;

    /// <summary>
    /// Table vs cards. Left unset, the grid adds neither class and the stylesheet decides.
    /// </summary>
    [Parameter] public GridLayout Layout { get; set; }

    /// <summary>Screen-reader-only caption.</summary>
    [Parameter] public string? Caption { get; set; }

    /// <summary>Extra classes on the wrapper.</summary>
    [Parameter] public string? CssClass { get; set; }

    /// <summary>Label of the Add button.</summary>
    [Parameter] public string AddText { get; set; } = "+ Add line";

    /// <summary>Tooltip on a row's copy button, and the suffix to <i>Ctrl+D</i>.</summary>
    [Parameter] public string DuplicateText { get; set; } = "Duplicate line";

    /// <summary>Tooltip for the remove button, and the suffix to <i>Ctrl+Delete</i>.</summary>
    [Parameter] public string RemoveText { get; set; } = "Remove line";

    /// <summary>Hidden label for the actions column, for a screen reader moving through the row.</summary>
    [Parameter] public string ActionsText { get; set; } = "Actions";

    /// <summary>
    /// Seven or more declared columns add the "many" modifier. For example, Cards with 8 columns
    /// and CssClass "wide" gives "oc-grid-wrap oc-grid-wrap--cards oc-grid-wrap--many wide".
    /// </summary>
    private string WrapperClasses =>
        "oc-grid-wrap"
        + (Layout switch
        {
            GridLayout.Table => " oc-grid-wrap--table",
            GridLayout.Cards => " oc-grid-wrap--cards",
            _ => string.Empty
        })
        + (_columns.Count >= 7 ? " oc-grid-wrap--many" : string.Empty)
        + (string.IsNullOrEmpty(CssClass) ? string.Empty : " " + CssClass);

    /// <summary>
    /// Null when RowClassFor is unset, so Blazor leaves the class attribute off the row entirely.
    /// </summary>
    private string? RowClass(TLine line, int index) => RowClassFor?.Invoke(line, index);

    /// <summary>
    /// TrimStart drops the leading space when the column has no classes of its own, so "" becomes
    /// "oc-cell--invalid" rather than " oc-cell--invalid".
    /// </summary>
    private static string CellClasses(OcGridColumn<TLine> column, string? error) =>
        error is null ? column.CellClasses : (column.CellClasses + " oc-cell--invalid").TrimStart();

    // ------------------------------------------------------------------
    // Validation. A field is checked once the user has left it; ValidateAsync checks them all.
    // A blank line is never checked.
    // ------------------------------------------------------------------

    private bool _checkAll;
    /// <summary>
    /// The list that the touch marks belong to. It is compared by reference in OnParametersSet, so
    /// edits made inside the same list keep their marks.
    /// </summary>
    private IList<TLine>? _validatedItems;

    // Per the line, which columns the user has been out of — without the identity of the line a
    // remove would take its marks with it, and an insert would inherit somebody else's.
    private readonly Dictionary<TLine, HashSet<OcGridColumn<TLine>>> _touched = new(ReferenceEqualityComparer.Instance);

    /// <summary>
    /// Every grid error on the lines that are not blank, whether it is shown yet or not.
    /// <see cref="ValidateAsync" /> asks it.
    /// </summary>
    public IReadOnlyList<OcGridError> Errors
    {
        // This is rebuilt on every read and ignores touches and _checkAll. Row numbers are
        // positions at the time of the call, so they go stale after an add, copy or remove.
        get
        {
            var errors = new List<OcGridError>();
            for (var row = 0; row < Items.Count; row++)
            {
                var line = Items[row];
                // "== true" because an unset IsBlank yields null, and null means not blank. With
                // no IsBlank, every line is checked.
                if (IsBlank?.Invoke(line) == true)
                {
                    continue;
                }

                foreach (var column in _columns)
                {
                    var error = column.Validate?.Invoke(line);
                    // An empty message counts as no error, the same rule ErrorFor applies to what
                    // is shown.
                    if (error is { Length: > 0 })
                    {
                        errors.Add(new OcGridError(row, column.Title, error));
                    }
                }
            }

            return errors;
        }
    }

    /// <summary>
    /// Validates the grid, showing every error including those on fields not yet left. Returns
    /// false after putting the caret on the first error, which is what the user should be looking
    /// at rather than the submit button that just failed.
    /// </summary>
    public async Task<bool> ValidateAsync()
    {
        // _checkAll stays set until ResetValidation or a new Items list. After a failed submit,
        // errors keep showing as the user edits, even in fields not left yet.
        _checkAll = true;
        var ok = Errors.Count == 0;

        // The re-render uses the raised _checkAll to show every error, not only those on left
        // fields.
        StateHasChanged();
        if (!ok)
        {
            // The wrapper is passed in so the lookup is limited to this grid's cells.
            await JsSafe.RunAsync(async () => await Js.InvokeVoidAsync("focusInvalid", _root));
        }

        return ok;
    }

    /// <summary>Clears the marks, so no error shows until a field is left again.</summary>
    public void ResetValidation()
    {
        _checkAll = false;
        _touched.Clear();
        StateHasChanged();
    }

    private string? ErrorFor(OcGridColumn<TLine> column, TLine line)
    {
        if (column.Validate == null || IsBlank?.Invoke(line) == true)
        {
            return null;
        }

        // Before a full check, an error shows only once this line has a mark for this column.
        if (!_checkAll && (!_touched.TryGetValue(line, out var done) || !done.Contains(column)))
        {
            return null;
        }

        var error = column.Validate(line);
        return error is { Length: > 0 } ? error : null;
    }

    private void Touch(TLine line, OcGridColumn<TLine> column)
    {
        // A column without Validate can never show an error, so no mark is kept for it.
        if (column.Validate == null)
        {
            return;
        }

        if (!_touched.TryGetValue(line, out var done))
        {
            done = [];
            _touched[line] = done;
        }

        done.Add(column);
    }

    // The floor belongs to the parameters, not to the lifecycle. OnInitialized runs once — if the
    // caller swaps the list after mounting, the grid would quietly disagree with MinLines.
    // Checking on every parameter set is what "never fewer than n" is actually a statement about.
    protected override void OnParametersSet()
    {
        if (Items == null)
        {
            throw new InvalidOperationException("OcEntryGrid needs Items.");
        }

        if (NewLine == null)
        {
            throw new InvalidOperationException("OcEntryGrid needs NewLine.");
        }

        // Checked on every parameter set, so replacing the list clears the marks, while a
        // re-render with the same list does not.
        if (!ReferenceEquals(Items, _validatedItems))
        {
            // A new list is a new sheet — judging its rows by the last one's touches would be a
            // coincidence, not a rule. _checkAll too: submitting one document says nothing about
            // the next.
            _validatedItems = Items;
            _checkAll = false;
            _touched.Clear();
        }

        // This fills the caller's own list directly and raises no ItemsChanged. For example,
        // MinLines 3 with an empty list calls NewLine three times. A MinLines of 0 or below adds
        // nothing.
        while (Items.Count < MinLines)
        {
            Items.Add(NewLine());
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // IsFixed suits this because the grid instance never changes, so columns get it once and
        // are not re-notified on each render. The Columns fragment renders here, ahead of the
        // table, which is when columns register with AddColumn.
        __builder.OpenComponent<CascadingValue<OcEntryGrid<TLine>>>(0);
        __builder.AddComponentParameter(1, "Value", this);
        __builder.AddComponentParameter(2, "IsFixed", true);
        __builder.AddComponentParameter(3, "ChildContent", (RenderFragment)((__builder2) => {
__builder2.AddContent(4, Columns);
}));
        __builder.CloseComponent();
__builder.AddMarkupContent(5, "\n\n");
__builder.OpenElement(6, "div");
__builder.AddAttribute(7, "class", WrapperClasses);
__builder.AddAttribute(8, "data-oc-grid", true);
// _root is only usable after the first render, which is why every script call waits for
// OnAfterRenderAsync or a later event.
__builder.AddElementReferenceCapture(9, (__value) => _root = __value);
__builder.OpenElement(10, "table");
__builder.AddAttribute(11, "class", "oc-grid oc-grid--entry");

            if (!string.IsNullOrEmpty(Caption))
            {
                __builder.OpenElement(12, "caption");
                __builder.AddAttribute(13, "class", "oc-sr");
                __builder.AddContent(14, Caption);
                __builder.CloseElement();
            }

__builder.OpenElement(15, "thead");
__builder.OpenElement(16, "tr");

                        if (ShowLineNumbers)
                        {
__builder.AddMarkupContent(17, "<th scope=\"col\" class=\"oc-col-no\">#</th>");

                        }

                        foreach (var column in _columns)
                        {
__builder.OpenElement(19, "th");
__builder.AddAttribute(20, "scope", "col");
__builder.AddAttribute(21, "class", column.HeaderClasses);
__builder.AddContent(22, column.Title);
__builder.CloseElement();
                        }
__builder.OpenElement(24, "th");
__builder.AddAttribute(25, "scope", "col");
__builder.AddAttribute(26, "class", "oc-col-actions");
__builder.OpenElement(27, "span");
__builder.AddAttribute(28, "class", "oc-sr");
__builder.AddContent(29, ActionsText);
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();
__builder.AddMarkupContent(32, "\n        ");
__builder.OpenElement(33, "tbody");

                for (var row = 0; row < Items.Count; row++)
                {
                    // A copy per iteration, because a for loop's variable is one shared variable.
                    // Without it, every button closure would see the final value, Items.Count.
                    var index = row;
                    var line = Items[index];
                    var context = new OcGridCell<TLine>(line, index, this);

__builder.OpenElement(35, "tr");
// The row's position, for the script that maps keystrokes back to an index.
__builder.AddAttribute(36, "data-oc-row", index);
__builder.AddAttribute(37, "class", RowClass(line, index));
// Keyed by line reference, so after a remove or insert the DOM rows move with their lines and keep
// input state. The same instance appearing twice in Items is a duplicate key, which Blazor
// rejects, so CopyLine must return a new object.
__builder.SetKey(line);

                        if (ShowLineNumbers)
                        {
__builder.OpenElement(39, "td");
__builder.AddAttribute(40, "class", "oc-col-no");
__builder.AddAttribute(41, "data-label", "#");
// Numbers shown to the user start at 1. Index 0 is shown as 1.
__builder.AddContent(42, index + 1);
__builder.CloseElement();

                        }

                        foreach (var column in _columns)
                        {
                            var error = ErrorFor(column, line);

__builder.OpenElement(45, "td");
__builder.AddAttribute(46, "class", CellClasses(column, error));
__builder.AddAttribute(47, "data-label", column.Title);
// A null error leaves the title attribute off.
__builder.AddAttribute(48, "title", error);
// Placed on the cell rather than the input, since focusout bubbles up from whatever control the
// column renders.
__builder.AddAttribute(49, "onfocusout", EventCallback.Factory.Create<FocusEventArgs>(this, () => Touch(line, column)));
__builder.AddContent(50, column.ChildContent?.Invoke(context));

                            if (error is not null)
                            {
__builder.OpenElement(51, "span");
__builder.AddAttribute(52, "class", "oc-cell__error");
__builder.AddAttribute(53, "role", "alert");
__builder.AddContent(54, error);
__builder.CloseElement();

                            }
__builder.CloseElement();

                        }
__builder.OpenElement(57, "td");
__builder.AddAttribute(58, "class", "oc-col-actions");

                        if (CopyLine is not null)
                        {
__builder.OpenElement(59, "button");
__builder.AddAttribute(60, "type", "button");
__builder.AddAttribute(61, "class", "oc-icon-btn");
__builder.AddAttribute(62, "title", $"{DuplicateText} (Ctrl+D)");
__builder.AddAttribute(63, "aria-label", $"{DuplicateText} {index + 1}");
__builder.AddAttribute(64, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DuplicateAsync(index)));
__builder.AddMarkupContent(65, "⧉");
__builder.CloseElement();

                        }
__builder.OpenElement(67, "button");
__builder.AddAttribute(68, "type", "button");
__builder.AddAttribute(69, "class", "oc-icon-btn oc-icon-btn--danger");
__builder.AddAttribute(70, "title", $"{RemoveText} (Ctrl+Delete)");
__builder.AddAttribute(71, "aria-label", $"{RemoveText} {index + 1}");
// Disabled at the floor, matching the guard in RemoveFromKeyboard. RemoveAsync called directly
// still removes, then refills.
__builder.AddAttribute(72, "disabled", Items.Count <= MinLines);
__builder.AddAttribute(73, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveAsync(index)));
__builder.AddMarkupContent(74, "✕");
__builder.CloseElement();
__builder.CloseElement();
__builder.CloseElement();

                }
__builder.CloseElement();
__builder.CloseElement();

        if (ShowAddButton)
        {
__builder.OpenElement(80, "button");
__builder.AddAttribute(81, "type", "button");
__builder.AddAttribute(82, "class", "oc-btn oc-grid__add");
__builder.AddAttribute(83, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddFromButtonAsync));
__builder.AddContent(84, AddText);
__builder.CloseElement();

        }
__builder.CloseElement();
    }
}
