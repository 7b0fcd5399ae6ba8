// Stand-in for Microsoft.UI.Colors and Microsoft.UI.ColorHelper (Windows App SDK, which no
// registry here serves for plain net10.0): only the members the partner app calls.
using WColor = Windows.UI.Color;

namespace Microsoft.UI;

/// <summary>Stand-in: the named WinUI colours.</summary>
public static class Colors
{
    public static WColor Transparent => ColorHelper.FromArgb(0x00, 0xFF, 0xFF, 0xFF);
}

/// <summary>Stand-in: builds WinUI colours.</summary>
public static class ColorHelper
{
    public static WColor FromArgb(byte a, byte r, byte g, byte b) => new() { A = a, R = r, G = g, B = b };
}
