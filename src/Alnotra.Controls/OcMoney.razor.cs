using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Alnotra.Controls.Formatting;

namespace Alnotra.Controls;

/// <summary>Renders a decimal in Indian grouping, right-aligned and in a tabular face.</summary>
public class OcMoney : ComponentBase
{
    /// <summary>The amount to render.</summary>
    [Parameter] public decimal? Value { get; set; }

    /// <summary>Decimal places; money is two.</summary>
    [Parameter] public int Decimals { get; set; } = 2;

    /// <summary>
    /// Whether to draw <see cref="Symbol"/>. Off by default: rupee appears in the column header,
    /// and repeating it in every cell reads as noise. Turn on where a cell stands alone.
    /// </summary>
    [Parameter] public bool ShowSymbol { get; set; }

    /// <summary>Rupee sign drawn when <see cref="ShowSymbol"/> is set.</summary>
    [Parameter] public string Symbol { get; set; } = "₹";

    /// <summary>Extra class names appended to the component's own.</summary>
    [Parameter] public string? CssClass { get; set; }

    /// <summary>Rendered when <see cref="Value"/> is null.</summary>
    [Parameter] public string Empty { get; set; } = "–";

    /// <summary>
    /// The symbol is joined directly to the number with no space. A null Value renders Empty
    /// whatever ShowSymbol says.
    /// </summary>
    private string Text => Value is decimal v
        ? (ShowSymbol ? Symbol : string.Empty) + IndianNumber.Format(v, Decimals)
        : Empty;

    /// <summary>
    /// The amount in words, for readers who need it spoken. Null when there is no value, which
    /// leaves the <see cref="Empty"/> dash to be read as it looks : there is nothing to
    /// translate.
    /// </summary>
    private string? AriaText => Value is decimal v
        ? AmountInWords.Amount(v, "Rupees", "Paise", string.Empty)
        : null;

    /// <summary>
    /// Null does not match "&lt; 0", and zero is not negative, so only a value strictly below zero
    /// gets the negative class.
    /// </summary>
    private string CssClasses =>
        "oc-money"
        + (Value is < 0 ? " oc-money--negative" : string.Empty)
        + (string.IsNullOrEmpty(CssClass) ? string.Empty : " " + CssClass);

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", CssClasses);
        // A null value leaves the attribute off, so a missing amount is read as the visible dash.
        builder.AddAttribute(2, "aria-label", AriaText);
        builder.AddContent(3, Text);
        builder.CloseElement();
    }
}
