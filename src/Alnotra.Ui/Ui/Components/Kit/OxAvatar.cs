using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>
/// A person's initials (or photo) in a circular — occasionally squared — disc, with a
/// deterministic tinted background so the same person is always the same colour.
/// </summary>
public class OxAvatar : ComponentBase
{
    /// <summary>Person's name — drives the initials, the tint and the title.</summary>
    [Parameter] public string? Name { get; set; }
    /// <summary>Diameter in pixels.</summary>
    [Parameter] public int Size { get; set; } = 32;
    /// <summary>Photo URL; when set it replaces the initials.</summary>
    [Parameter] public string? ImageUrl { get; set; }
    /// <summary>Squared corners instead of a full circle.</summary>
    [Parameter] public bool Square { get; set; }
    /// <summary>When <c>true</c> (the default) the avatar is invisible to assistive tech — the adjacent name already says who this is. Set <c>false</c> only when the avatar stands alone.</summary>
    [Parameter] public bool Decorative { get; set; } = true;
    [Parameter] public string? CssClass { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", $"oxk-avatar size-{Size} {(Square ? "square" : "")} {CssClass}");
        // The tint comes from Name through KitCss.Hue and reaches the stylesheet as the --hue
        // custom property.
        builder.AddAttribute(2, "style", $"--hue:{KitCss.Hue(Name)}");
        // Blazor omits null-valued attributes. A decorative avatar gets aria-hidden and no title;
        // a standalone one gets only the title.
        builder.AddAttribute(3, "aria-hidden", Decorative ? "true" : null);
        builder.AddAttribute(4, "title", Decorative ? null : Name);
        if (ImageUrl is not null)
        {
            builder.OpenElement(5, "img");
            builder.AddAttribute(6, "src", ImageUrl);
            // A valueless alt renders an empty alt, so the photo adds no text of its own. The
            // span's title, when present, names the person.
            builder.AddAttribute(7, "alt");
            builder.CloseElement();
        }
        else
        {
            // Initials render only without ImageUrl; an empty-string ImageUrl still takes the
            // image branch.
            builder.AddContent(8, KitCss.Initials(Name));
        }
        builder.CloseElement();
    }
}
