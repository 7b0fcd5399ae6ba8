using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Controls;

/// <summary>
/// The standard totals block beside a table: labelled money rows, those
/// flagged for emphasis (the amount due) shown strong and with the currency
/// symbol. Built on <see cref="OcMoney" />, so the amounts are formatted the
/// same way as everywhere else.
/// </summary>
public class OcTotals : ComponentBase
{
    [Parameter] public IReadOnlyList<TotalItem> Items { get; set; } = Array.Empty<TotalItem>();

    /// <summary>Currency decimals for every row.</summary>
    [Parameter] public int Decimals { get; set; } = 2;

    /// <summary>Optional note under the rows (a rate, a source, an excluded line).</summary>
    [Parameter] public string Note { get; set; }
    [Parameter] public string CssClass { get; set; }

    private string CssClasses =>
        "oc-totals" + (string.IsNullOrEmpty(CssClass) ? string.Empty : " " + CssClass);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "dl");
        builder.AddAttribute(1, "class", CssClasses);
        // aria-live="polite" announces changed totals after current speech finishes rather than
        // interrupting it.
        builder.AddAttribute(2, "aria-live", "polite");

        // Rows carry no key, so Blazor matches them by position when Items changes.
        foreach (var item in Items)
        {
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", item.Emphasis ? "oc-totals__item is-strong" : "oc-totals__item");

            builder.OpenElement(5, "dt");
            builder.AddContent(6, item.Label);
            builder.CloseElement();

            builder.AddMarkupContent(7, "\n            ");

            builder.OpenElement(8, "dd");
            builder.OpenComponent<OcMoney>(9);
            // Every row uses the same Decimals value, and only the emphasised rows get the
            // currency symbol.
            builder.AddComponentParameter(10, "Value", item.Value);
            builder.AddComponentParameter(11, "Decimals", Decimals);
            builder.AddComponentParameter(12, "ShowSymbol", item.Emphasis);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        if (!string.IsNullOrEmpty(Note))
        {
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "oc-totals__note");
            builder.AddContent(15, Note);
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
