using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components;

/// <summary>The checkout page's own framing — a summary of what the buyer is paying for, and 
/// a band around whatever <see cref="ChildContent" /> contributes. </summary>
/// <remarks>
/// <para>Two bands inside one <c>.oui-checkout</c> host: the payment summary, and the action band
/// that holds <c>ChildContent</c>.</para>
/// <para>"Powered by" sits in this shell's own chrome rather than inside the child content, because it
/// is a statement about who built the element a buyer is about to enter their card into.</para>
/// <para><see cref="BrandColor" /> themes this component only.</para>
/// </remarks>
public class CheckoutShell : ComponentBase
{
    /// <summary>Who the buyer thinks they are paying. Always the merchant, never the gateway.</summary>
    [Parameter]
    [EditorRequired]
    public string Merchant { get; set; } = "";

    /// <summary>A second line under the merchant's name. Omitted when blank.</summary>
    [Parameter]
    public string? Via { get; set; }

    /// <summary>Small cap text above the amount, e.g. "Due now" or "this transfer".</summary>
    [Parameter]
    public string? Eyebrow { get; set; }

    /// <summary>The figure the buyer came here for, already formatted -- this component has no
    /// currency awareness and should not grow one.</summary>
    [Parameter]
    public string? Amount { get; set; }

    /// <summary>What the charge is for. Omitted when blank.</summary>
    [Parameter]
    public string? Description { get; set; }

    /// <summary>Itemised rows — order label, a subscription, a fee. Rendered as the definition
    /// list's children, so each row is a <c>&lt;div&gt;</c> of a <c>&lt;dt&gt;</c>/<c>&lt;dd&gt;</c>
    /// pair, rather than this component taking them as data it would have to know how to order.</summary>
    [Parameter]
    public RenderFragment? Lines { get; set; }

    /// <summary>The action band's content — for example the payment element, or a denial
    /// notice, which sits on the same surface so a denied buyer sees one coherent page.</summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>A merchant brand colour, e.g. "#0B6E4F" — this shell's own <c>--co-brand</c>,
    /// and nothing else.</summary>
    [Parameter]
    public string? BrandColor { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "oui-checkout");
        // Style is null unless BrandColor is exactly '#' plus six hex digits, and a null value
        // omits the attribute. "#0B6E4F" gives "--co-brand:#0B6E4F", while "#0B6E4", "red" or
        // "#0B6E4G" give no style at all.
        builder.AddAttribute(2, "style", Style);

        builder.OpenElement(3, "section");
        builder.AddAttribute(4, "class", "oui-checkout-summary");
        builder.AddAttribute(5, "aria-label", "Payment summary");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "oui-checkout-merchant");
        builder.OpenElement(8, "span");
        builder.AddAttribute(9, "class", "oui-checkout-initial");
        builder.AddAttribute(10, "aria-hidden", "true");
        // Initial trims first, so "  acme" gives "A", and a null or blank Merchant gives "O". The
        // span is aria-hidden because the full name follows as text.
        builder.AddContent(11, Initial);
        builder.CloseElement();
        builder.OpenElement(12, "span");
        builder.OpenElement(13, "strong");
        builder.AddContent(14, Merchant);
        builder.CloseElement();
        // A whitespace-only Via counts as absent, the same rule the Eyebrow, Amount and
        // Description checks below use.
        if (!string.IsNullOrWhiteSpace(Via))
        {
            builder.OpenElement(15, "small");
            builder.AddContent(16, Via);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "oui-checkout-amount");
        if (!string.IsNullOrWhiteSpace(Eyebrow))
        {
            builder.OpenElement(19, "span");
            builder.AddAttribute(20, "class", "oui-checkout-eyebrow");
            builder.AddContent(21, Eyebrow);
            builder.CloseElement();
        }
        // Amount is rendered as given; no parsing or currency formatting happens here.
        if (!string.IsNullOrWhiteSpace(Amount))
        {
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "oui-checkout-figure");
            builder.AddContent(24, Amount);
            builder.CloseElement();
        }
        if (!string.IsNullOrWhiteSpace(Description))
        {
            builder.OpenElement(25, "p");
            builder.AddContent(26, Description);
            builder.CloseElement();
        }
        builder.CloseElement();

        // Only a null Lines drops the list. A fragment that emits nothing still renders an empty
        // dl.
        if (Lines is not null)
        {
            builder.OpenElement(27, "dl");
            builder.AddAttribute(28, "class", "oui-checkout-lines");
            // The fragment lands directly inside the dl, so each row it emits must be a div
            // holding a dt/dd pair.
            builder.AddContent(29, Lines);
            builder.CloseElement();
        }

        // The footer sits inside the summary section, so "Secure payment" and the "Powered by"
        // logo render whatever ChildContent holds.
        builder.OpenElement(30, "footer");
        builder.AddAttribute(31, "class", "oui-checkout-foot");
        builder.OpenElement(32, "span");
        builder.AddAttribute(33, "class", "oui-checkout-secure");
        builder.OpenComponent<Icon>(34);
        builder.AddComponentParameter(35, "Name", "lock");
        builder.AddComponentParameter(36, "Size", 14);
        builder.CloseComponent();
        builder.AddContent(37, "Secure payment");
        builder.CloseElement();
        builder.OpenElement(38, "span");
        builder.AddContent(39, "Powered by ");
        builder.OpenComponent<BrandLogo>(40);
        builder.AddComponentParameter(41, "Height", 22);
        builder.AddComponentParameter(42, "CssClass", "oui-checkout-logo");
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();

        // The action band always renders, even with a null ChildContent, so the two-band layout
        // holds on every state of the page.
        builder.OpenElement(43, "section");
        builder.AddAttribute(44, "class", "oui-checkout-action");
        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", "oui-checkout-inner");
        builder.AddContent(47, ChildContent);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>The avatar letter: the merchant's first letter, upper-cased, or "O" when the
    /// merchant name is missing (the avatar should never render empty).</summary>
    private string Initial => string.IsNullOrWhiteSpace(Merchant)
        ? "O"
        : Merchant.Trim()[..1].ToUpperInvariant();

    /// <summary>Only ever a validated <c>#rrggbb</c> — <see cref="BrandColor" />'s bare string,
    /// if interpolated into <c>style=""</c>, would open the door to CSS injection.</summary>
    private string? Style => BrandColor is { Length: 7 } b && b[0] == '#'
        && b.Skip(1).All(Uri.IsHexDigit)
        ? $"--co-brand:{BrandColor}"
        : null;
}
