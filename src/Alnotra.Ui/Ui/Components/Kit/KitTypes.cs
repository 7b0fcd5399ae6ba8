/*
 * Defines immutable records describing tabs, timeline entries and selectable options, plus a
 * static helper that turns kit enums into CSS class strings. It also derives a stable hue and
 * short initials from a display name for placeholder portraits. The records hold only data, and
 * KitCss computes every class string without keeping state.
 */
using System.Linq;

namespace Alnotra.Ui.Components.Kit;

public sealed record OxTab(string Key, string Text, string Href)
{
    public string? Icon { get; init; }
    public int? Count { get; init; }
    public OxTone CountTone { get; init; }
    public bool Disabled { get; init; }
    public string? Note { get; init; }
}

public sealed record OxTimelineItem(string Title, DateTime? WhenUtc = null, string? Text = null)
{
    public string? Icon { get; init; }
    public OxTone Tone { get; init; }
    public string? Who { get; init; }
}

public sealed record OxOption(string Value, string Text)
{
    public string? Description { get; init; }
    public string? Icon { get; init; }
    public string? Image { get; init; }
    public bool Disabled { get; init; }
    public string? Group { get; init; }
}

/// <summary>Shared CSS-class maps for the kit components. One place to change a tone or button mapping.</summary>
internal static class KitCss
{
    /// <summary>
    /// The class comes from the enum member's name in lowercase, so OxTone.Success gives
    /// "tone-success". Renaming a member therefore changes the CSS class it produces.
    /// </summary>
    public static string Tone(OxTone tone) => "tone-" + tone.ToString().ToLowerInvariant();

    /// <summary>
    /// Any severity not listed here, including members added later, falls back to "sev-normal".
    /// </summary>
    public static string Sev(Severity s) => s switch
    {
        Severity.Info => "sev-info",
        Severity.Success => "sev-success",
        Severity.Warning => "sev-warning",
        Severity.Error => "sev-error",
        Severity.Primary => "sev-primary",
        _ => "sev-normal",
    };

    /// <summary>Map the client's existing <see cref="Tone"/> vocabulary onto the kit's <see cref="OxTone"/>.</summary>
    public static OxTone FromStatus(Tone tone) => tone switch
    {
        Alnotra.Ui.Tone.Ok => OxTone.Success,
        Alnotra.Ui.Tone.Info => OxTone.Info,
        Alnotra.Ui.Tone.Warn => OxTone.Warning,
        Alnotra.Ui.Tone.Bad => OxTone.Danger,
        _ => OxTone.Neutral,
    };

    public static string Button(ButtonVariant variant, ButtonSize size, bool round = false, bool iconOnly = false, bool block = false)
    {
        var v = variant switch
        {
            ButtonVariant.Secondary => "secondary",
            ButtonVariant.Outline => "outline",
            ButtonVariant.Quiet => "quiet",
            ButtonVariant.Danger => "solid-danger",
            ButtonVariant.DangerOutline => "danger",
            ButtonVariant.Success => "oxb-success",
            ButtonVariant.Warning => "solid-warning",
            ButtonVariant.Info => "oxb-info",
            ButtonVariant.Link => "oxb-link",
            _ => string.Empty,
        };
        var s = size switch
        {
            ButtonSize.Small => "small",
            ButtonSize.Large => "large",
            _ => string.Empty,
        };
        // Empty parts from the default variant or size and from unset flags are filtered out, so
        // the classes are separated by single spaces. For example, Outline, Small and round give
        // "ox-btn oxb outline small oxb-round", while the default variant and size give just
        // "ox-btn oxb".
        return string.Join(' ', new[] { "ox-btn oxb", v, s, round ? "oxb-round" : string.Empty, iconOnly ? "oxb-icon-only" : string.Empty, block ? "oxb-block" : string.Empty }
            .Where(c => c.Length > 0));
    }

    public static int IconSize(ButtonSize size) => size switch { ButtonSize.Small => 16, ButtonSize.Large => 20, _ => 18 };

    /// <summary>Deterministic per-name hue for the placeholder portrait ring.</summary>
    public static int Hue(string name)
    {
        // A null or empty name returns 220, which is not one of the table's hues.
        if (string.IsNullOrEmpty(name)) { return 220; }
        var h = 0;
        foreach (var c in name) { h = h * 31 + c; }
        int[] hues = [214, 222, 230, 200, 190, 245, 258, 175];
        // Masking the sign bit keeps the index non-negative even when the hash is negative. For
        // "A", h is 65, and 65 % 8 is 1, which gives 222.
        return hues[(h & int.MaxValue) % hues.Length];
    }

    public static string Initials(string name)
    {
        if (string.IsNullOrWhiteSpace(name)) { return "?"; }
        var parts = name.Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        // A single word gives its first two characters in uppercase ("ana" gives "AN"). Several
        // words give the first letters of the first and last words ("mary jo smith" gives "MS").
        return parts.Length == 1
            ? parts[0][..Math.Min(2, parts[0].Length)].ToUpperInvariant()
            : $"{char.ToUpperInvariant(parts[0][0])}{char.ToUpperInvariant(parts[^1][0])}";
    }
}
