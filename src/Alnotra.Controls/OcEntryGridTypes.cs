namespace Alnotra.Controls;

/// <summary>How <see cref="OcEntryGrid{TLine}"/> lays its lines out.</summary>
public enum GridLayout
{
    /// <summary>Neither class is added; the stylesheet decides by the width.</summary>
    Auto = 0,
    Table = 1,
    Cards = 2,
}

/// <summary>What a column's cell template gets: the line, its position, and the grid.</summary>
public sealed record OcGridCell<TLine>(TLine Line, int Index, OcEntryGrid<TLine> Grid) where TLine : class;

/// <summary>One failed cell: the line's position, the column's title, and the message.</summary>
public sealed record OcGridError(int Row, string Column, string Message);
