namespace Alnotra.Controls;

/// <summary>One row of <see cref="OcTotals"/>: a label and an amount; <paramref name="Emphasis"/>
/// shows it strong and with the currency symbol.</summary>
public sealed record TotalItem(string Label, decimal? Value, bool Emphasis = false);
