using Microsoft.Maui.Graphics;
using Microsoft.UI.Windowing;

using WColor = Windows.UI.Color;

namespace Alnotra.PartnerApp;

/// <summary>
/// The Alnotra title bar: a navy bar carrying the small mark and the wordmark, with
/// the side's name set in the accent colour.
/// </summary>
public static class AlnotraTitleBar
{
    /// <summary>
    /// The caption button colours below are separate byte values, not derived from Navy; changing
    /// Navy does not change them.
    /// </summary>
    public static readonly Color Navy = Color.FromArgb("#0B2E2A");
    public static readonly Color Accent = Color.FromArgb("#F2C76B");

    /// <summary>
    /// The space lives in the first span, so Create("Partner") reads "Alnotra Partner".
    /// </summary>
    public static TitleBar Create(string side = "Ops")
    {
        var bar = new TitleBar
        {
            BackgroundColor = Navy,
            ForegroundColor = Colors.White,
            HeightRequest = 40,
        };

        var mark = new Image
        {
            Source = "oasistitlemark.png",
            WidthRequest = 22,
            HeightRequest = 22,
            VerticalOptions = LayoutOptions.Center,
        };
        var wordmark = new Label
        {
            FontFamily = "Segoe UI",
            FontAttributes = FontAttributes.Bold,
            FontSize = 15,
            VerticalOptions = LayoutOptions.Center,
            FormattedText = new FormattedString
            {
                Spans =
                {
                    new Span { Text = "Alnotra ", TextColor = Colors.White },
                    new Span { Text = side, TextColor = Accent },
                },
            },
        };

        bar.LeadingContent = new HorizontalStackLayout
        {
            Spacing = 9,
            Padding = new Thickness(14, 0, 0, 0),
            VerticalOptions = LayoutOptions.Center,
            Children = { mark, wordmark },
        };

        return bar;
    }

    /// <summary>
    /// Paint the caption buttons to match the bar: transparent backgrounds, white
    /// symbols, and dark green hover and press backgrounds.
    /// </summary>
    public static void ColourCaptionButtons(Microsoft.UI.Xaml.Window window)
    {
        var titleBar = window.AppWindow?.TitleBar;
        // With no AppWindow or title bar, nothing is painted.
        if (titleBar is null) return;

        // Transparent button backgrounds let the bar colour show behind the buttons, active or
        // inactive.
        var clear = Microsoft.UI.Colors.Transparent;
        titleBar.ButtonBackgroundColor = clear;
        titleBar.ButtonInactiveBackgroundColor = clear;
        titleBar.ButtonForegroundColor = Rgb(0xFF, 0xFF, 0xFF);
        titleBar.ButtonInactiveForegroundColor = Rgb(0x9F, 0xC2, 0xB9);
        titleBar.ButtonHoverBackgroundColor = Rgb(0x17, 0x4A, 0x42);
        titleBar.ButtonHoverForegroundColor = Rgb(0xFF, 0xFF, 0xFF);
        titleBar.ButtonPressedBackgroundColor = Rgb(0x1E, 0x5C, 0x52);
        titleBar.ButtonPressedForegroundColor = Rgb(0xFF, 0xFF, 0xFF);
    }

    /// <summary>
    /// Takes red, green, blue and then an optional alpha, reordered into FromArgb's alpha-first
    /// order; omitting alpha gives an opaque colour.
    /// </summary>
    internal static WColor Rgb(byte r, byte g, byte b, byte a = 255)
        => Microsoft.UI.ColorHelper.FromArgb(a, r, g, b);
}
