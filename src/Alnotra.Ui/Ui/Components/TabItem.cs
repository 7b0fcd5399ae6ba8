namespace Alnotra.Ui.Components;

/// <summary>
/// A tab. <paramref name="Enabled"/> false renders it greyed-out and unclickable, and
/// <paramref name="Note"/> becomes a hover hint saying why — "Invoices — not in the platform yet".
/// </summary>
public sealed record TabItem(string Key, string Label, string Href, bool Enabled = true, string? Note = null);
