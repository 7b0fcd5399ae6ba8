/*
 * Renders a labelled nav strip of tabs from a list of TabItem records. An enabled tab becomes a
 * link, and the one whose key equals Current is marked as the current page. A disabled tab is
 * written as a plain span marked aria-disabled, with its note shown beside it and used as its
 * title.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components;

/// <summary>
/// Tabs are enabled unless told otherwise. Href and Note are optional.
/// </summary>
public sealed record TabItem(
    string Key, string Label, string? Href = null, bool Enabled = true, string? Note = null);

/// <summary>
/// The console's secondary tabs. A tab not yet built stays in the line, shows
/// that it is coming, and is not a link.
/// </summary>
public class TabNav : ComponentBase
{
    [Parameter, EditorRequired] public IReadOnlyList<TabItem> Tabs { get; set; } = Array.Empty<TabItem>();
    [Parameter] public string? Current { get; set; }
    [Parameter] public string Label { get; set; } = "Sections";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "nav");
        builder.AddAttribute(1, "class", "oui-tabs");
        builder.AddAttribute(2, "aria-label", Label);
        foreach (var tab in Tabs)
        {
            // A disabled tab has no href at all, so it cannot be followed.
            if (!tab.Enabled)
            {
                builder.OpenElement(3, "span");
                builder.AddAttribute(4, "aria-disabled", "true");
                builder.AddAttribute(5, "title", tab.Note);
                builder.AddContent(6, tab.Label);
                // The visible note is added only when there is one. A tab with no note shows just
                // its label.
                if (tab.Note != null)
                {
                    builder.OpenElement(7, "span");
                    builder.AddAttribute(8, "class", "soon");
                    builder.AddContent(9, tab.Note);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(10, "a");
                builder.AddAttribute(11, "href", tab.Href);
                // A null value makes Blazor leave the attribute out, so only the matching tab gets
                // aria-current. When Current is null, no tab is marked.
                builder.AddAttribute(12, "aria-current", tab.Key == Current ? "page" : null);
                builder.AddContent(13, tab.Label);
                builder.CloseElement();
            }
        }
        builder.CloseElement();
    }
}
