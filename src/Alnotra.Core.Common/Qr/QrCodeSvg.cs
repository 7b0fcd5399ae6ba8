namespace Alnotra.Core.Common.Qr;

using System.Globalization;
using System.Text;

/// <summary>
/// A QR code as a self-contained SVG string, for markup that shows the code as an image (a
/// referral link, an authenticator set-up). Dark modules are one path on a white backing, so the
/// code scans off any page colour.
/// </summary>
public static class QrCodeSvg
{
    /// <summary>
    /// The SVG of <paramref name="text"/> at medium correction. <paramref name="border"/> is the
    /// white quiet zone around the symbol in modules (4 is the standard's); <paramref name="scale"/>
    /// the pixels per module of the default width and height. Empty when the text is too long
    /// to encode.
    /// </summary>
    public static string FromText(string text, int border, int scale)
    {
        QrSymbol? qr = QrCode.Encode(text, QrEcc.Medium);
        if (qr is null)
        {
            return "";
        }

        // The symbol's own quiet zone is swapped for the requested border.
        int shift = border - QrCode.QuietZone;
        int side = qr.Size + 2 * shift;
        var path = new StringBuilder();
        for (int y = 0; y < qr.Size; y++)
        {
            for (int x = 0; x < qr.Size; x++)
            {
                if (qr[x, y])
                {
                    path.Append(CultureInfo.InvariantCulture, $"M{x + shift},{y + shift}h1v1h-1z");
                }
            }
        }

        string px = (side * scale).ToString(CultureInfo.InvariantCulture);
        string box = side.ToString(CultureInfo.InvariantCulture);
        return "<svg xmlns=\"http://www.w3.org/2000/svg\" viewBox=\"0 0 " + box + " " + box
            + "\" width=\"" + px + "\" height=\"" + px + "\" shape-rendering=\"crispEdges\" role=\"img\">"
            + "<rect width=\"100%\" height=\"100%\" fill=\"#fff\"/>"
            + "<path fill=\"#000\" d=\"" + path + "\"/></svg>";
    }
}
