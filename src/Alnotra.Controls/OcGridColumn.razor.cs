using Microsoft.AspNetCore.Components;

namespace Alnotra.Controls;

/// <summary>Declares a column on <see cref="OcEntryGrid{TLine}"/>.</summary>
public class OcGridColumn<TLine> : ComponentBase, IDisposable where TLine : class
{
    /// <summary>
    /// Null until the first OnParametersSet, so the first parameter pass only records the
    /// signature. OnInitialized has already registered the column by then.
    /// </summary>
    private string? _lastSignature;

    /// <summary>The column header.</summary>
    [Parameter, EditorRequired] public string Title { get; set; } = string.Empty;

    /// <summary>The cell template.</summary>
    [Parameter] public RenderFragment<OcGridCell<TLine>>? ChildContent { get; set; }

    /// <summary>Extra class on the header and the cells.</summary>
    [Parameter] public string? Class { get; set; }

    /// <summary>Right-align header and cells; used for amount columns.</summary>
    [Parameter] public bool Numeric { get; set; }

    /// <summary>Hide on small screens.</summary>
    [Parameter] public bool HideOnCards { get; set; }

    /// <summary>Whole column is read-only.</summary>
    [Parameter] public bool ReadOnly { get; set; }

    /// <summary>Validates a line.</summary>
    [Parameter] public Func<TLine, string>? Validate { get; set; }

    [CascadingParameter] private OcEntryGrid<TLine>? Grid { get; set; }

    internal string HeaderClasses => Classes();

    internal string CellClasses => Classes();

    /// <summary>
    /// Null and empty entries are dropped, so no stray spaces appear. For example, Numeric and
    /// ReadOnly with no Class give "oc-right oc-cell--readonly".
    /// </summary>
    private string Classes() =>
        string.Join(' ', new[]
        {
            Class,
            Numeric ? "oc-right" : null,
            HideOnCards ? "oc-hide-cards" : null,
            ReadOnly ? "oc-cell--readonly" : null,
        }.Where(c => !string.IsNullOrEmpty(c)));

    protected override void OnInitialized()
    {
        if (Grid is null)
        {
            throw new InvalidOperationException(
                "OcGridColumn must be inside an OcEntryGrid's Columns.");
        }

        // Registration happens once per instance. Later parameter changes go through ColumnChanged
        // instead.
        Grid.AddColumn(this);
    }

    protected override void OnParametersSet()
    {
        // Columns register once; after that the grid is only told when something it
        // renders from has actually changed.
        string signature = $"{Title}|{Class}|{Numeric}|{HideOnCards}|{ReadOnly}";

        // ChildContent and Validate are not part of the signature, so replacing either one never
        // calls ColumnChanged.
        if (_lastSignature is not null && signature != _lastSignature)
        {
            Grid!.ColumnChanged();
        }

        _lastSignature = signature;
    }

    /// <summary>Removes the column from the grid when it leaves.</summary>
    public void Dispose() => Grid?.RemoveColumn(this);
}
