/*
 * Renders a list of interaction rows as an ordered list, or an empty-state panel when there are
 * none. Each entry shows a header with the kind, staff and time, then tags for a check-in and an
 * outcome, followed by optional notes, next step and file count; each optional part is skipped
 * when its field holds nothing. Rows keep the order they are given in.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Alnotra.Partner.Ui.Services;
using Alnotra.Ui.Components;

namespace Alnotra.Partner.Ui.Components;

/// <summary>
/// The interaction timeline. A check-in is marked with its own tag.
/// </summary>
public class Timeline : ComponentBase
{
    /// <summary>
    /// Adds a fixed 330 minutes (5 h 30 min) to the stored UTC time and formats it with the
    /// invariant culture, so 09:00 UTC shows as 2:30 PM whatever the server or browser locale.
    /// </summary>
    private static string When(System.DateTime utc) =>
        utc.AddMinutes(330).ToString("d MMM, h:mm tt", System.Globalization.CultureInfo.InvariantCulture);

    [Parameter] public IReadOnlyList<InteractionRow> Rows { get; set; } = System.Array.Empty<InteractionRow>();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Returns before opening the list, so an empty Rows produces no ol at all.
        if (Rows.Count == 0)
        {
            builder.OpenComponent<EmptyState>(0);
            builder.AddComponentParameter(1, "Text", "Nothing logged yet.");
            builder.AddComponentParameter(2, "Icon", "clock");
            builder.CloseComponent();
            return;
        }

        builder.OpenElement(3, "ol");
        builder.AddAttribute(4, "class", "pa-timeline");
        foreach (var row in Rows)
        {
            builder.OpenElement(5, "li");

            builder.OpenElement(6, "div");
            builder.OpenElement(7, "strong");
            builder.AddContent(8, PartnerNames.Kind(row.Kind));
            builder.CloseElement();
            builder.AddContent(9, " ");
            builder.OpenElement(10, "span");
            builder.AddAttribute(11, "class", "small muted");
            builder.AddMarkupContent(12, "· ");
            builder.AddContent(13, row.Staff);
            builder.AddMarkupContent(14, " · ");
            builder.AddContent(15, When(row.OccurredAtUtc));
            builder.CloseElement();
            if (row.CheckedIn)
            {
                builder.OpenElement(16, "span");
                builder.AddAttribute(17, "class", "pa-tag");
                builder.AddAttribute(18, "title", "Checked in at the place");
                builder.OpenComponent<Icon>(19);
                builder.AddComponentParameter(20, "Name", "pin");
                builder.AddComponentParameter(21, "Size", 12);
                builder.CloseComponent();
                builder.AddContent(22, " checked in");
                builder.CloseElement();
            }
            // An Outcome equal to its type's default counts as not recorded and gets no tag.
            if (row.Outcome != default)
            {
                builder.OpenElement(23, "span");
                builder.AddAttribute(24, "class", "pa-tag");
                builder.AddContent(25, PartnerNames.Outcome(row.Outcome));
                builder.CloseElement();
            }
            builder.CloseElement();

            if (row.Notes != null)
            {
                builder.OpenElement(26, "p");
                builder.AddContent(27, row.Notes);
                builder.CloseElement();
            }

            // Either half is enough: with only a date the line reads "Next:" followed by the date,
            // since null content renders as nothing.
            if (row.NextStep != null || row.NextStepOn.HasValue)
            {
                builder.OpenElement(28, "p");
                builder.AddAttribute(29, "class", "small");
                builder.AddContent(30, "Next: ");
                builder.AddContent(31, row.NextStep);
                builder.AddContent(32, " ");
                builder.AddContent(33,
                    row.NextStepOn?.ToString("d MMM", System.Globalization.CultureInfo.InvariantCulture));
                builder.CloseElement();
            }

            if (row.Files > 0)
            {
                builder.OpenElement(34, "p");
                builder.AddAttribute(35, "class", "small muted");
                builder.AddContent(36, row.Files);
                builder.AddContent(37, " file(s)");
                builder.CloseElement();
            }

            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
