// Stand-in for the WinRT colour struct Windows.UI.Color (Windows SDK projection, which plain
// net10.0 does not have): alpha, red, green and blue bytes.
namespace Windows.UI;

/// <summary>Stand-in: a colour as four bytes.</summary>
public struct Color
{
    public byte A { get; set; }
    public byte R { get; set; }
    public byte G { get; set; }
    public byte B { get; set; }
}
