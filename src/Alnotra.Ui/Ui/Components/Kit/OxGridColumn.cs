/*
 * Describes one grid column as a header plus a function that produces an item's cell text.
 * Optional init-only settings add sub-text, a custom template, alignment, styling, width and
 * mobile visibility.
 */
using Microsoft.AspNetCore.Components;

namespace Alnotra.Ui.Components.Kit;

public sealed record OxGridColumn<TItem>(string Header, Func<TItem, string> Text)
{
    public Func<TItem, string>? Sub { get; init; }
    public bool IsStatus { get; init; }
    public RenderFragment<TItem>? Template { get; init; }
    public OxAlign Align { get; init; }
    public bool Mono { get; init; }
    public bool Strong { get; init; }
    public bool Wrap { get; init; }
    public string? Width { get; init; }
    public bool HideOnMobile { get; init; }
}
