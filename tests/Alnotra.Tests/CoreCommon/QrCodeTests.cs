/*
 * Checks the QR encoder against ZXing's independent decoder. Each symbol is stripped of its quiet
 * zone, decoded, and its format bits are read by hand to confirm the correction level and mask the
 * encoder reports. Further tests cover the version limits, multi-byte text, and the SVG drawing,
 * whose dark squares must match the symbol's dark modules one for one.
 */
using System.Text.RegularExpressions;
using Alnotra.Core.Common.Qr;
using ZXing.Common;
using ZXing.QrCode.Internal;

namespace Alnotra.Tests.CoreCommon;

public class QrCodeTests
{
    private const string Url = "https://partner.alnotra.example/verify/AB12CD34?rep=7";

    /// <summary>The symbol without its quiet zone, read back by an independent QR decoder.</summary>
    private static DecoderResult Decode(QrSymbol sym)
    {
        // Size includes the quiet zone on both sides, so subtracting twice its width leaves the
        // bare module grid the decoder expects.
        int n = sym.Size - 2 * QrCode.QuietZone;
        var bits = new BitMatrix(n);
        for (int y = 0; y < n; y++)
            for (int x = 0; x < n; x++)
                bits[x, y] = sym[x + QrCode.QuietZone, y + QrCode.QuietZone];
        return new Decoder().decode(bits, null);
    }

    /// <summary>Correction-level bits and mask from the first copy of the format information.</summary>
    private static (int Ecc, int Mask) Format(QrSymbol sym)
    {
        bool At(int x, int y) => sym[x + QrCode.QuietZone, y + QrCode.QuietZone];
        int bits = 0;
        // Reads the copy beside the top-left finder. Bits 0 to 5 run down column 8, row 6 (timing)
        // is skipped, and bits 6 and 7 come from rows 7 and 8. Bits 8 to 14 then run leftwards
        // along row 8, skipping column 6.
        for (int i = 0; i <= 5; i++) bits |= (At(8, i) ? 1 : 0) << i;
        bits |= (At(8, 7) ? 1 : 0) << 6 | (At(8, 8) ? 1 : 0) << 7 | (At(7, 8) ? 1 : 0) << 8;
        for (int i = 9; i < 15; i++) bits |= (At(14 - i, 8) ? 1 : 0) << i;
        // XOR with the format mask fixed by the QR standard, then shift off the 10 check bits. Of
        // the five data bits, the top two are the level and the low three are the mask.
        int data = (bits ^ 0x5412) >> 10;
        return (data >> 3, data & 7);
    }

    [Fact]
    public void Encoded_text_reads_back_with_its_level_and_mask()
    {
        QrSymbol sym = QrCode.Encode(Url, QrEcc.Medium)!;
        // The 8 is the two 4-module quiet-zone borders, and a version v symbol is 17 + 4v modules
        // across.
        int n = sym.Size - 8;
        Assert.Equal(17 + 4 * sym.Version, n);
        Assert.Equal(Url, Decode(sym).Text);
        Assert.Equal("M", Decode(sym).ECLevel);
        Assert.Equal((0, sym.Mask), Format(sym));               // M is 00 in the format bits

        QrSymbol high = QrCode.Encode(Url, QrEcc.High)!;
        Assert.Equal((2, high.Mask), Format(high));             // H is 10
        // The same text at a higher correction level needs more room, hence a larger version.
        Assert.True(high.Version > sym.Version);
        Assert.Equal("H", Decode(high).ECLevel);

        // Quiet zone light all round; the three finder patterns in their corners.
        for (int i = 0; i < sym.Size; i++)
            for (int q = 0; q < 4; q++)
                Assert.False(sym[i, q] || sym[q, i] || sym[i, sym.Size - 1 - q] || sym[sym.Size - 1 - q, i]);
        // The offsets are the top-left, top-right and bottom-left finder corners, and the +4
        // re-adds the quiet zone. Only the ring at Chebyshev distance 2 from the centre is light,
        // leaving the 7×7 border and the 3×3 core dark.
        foreach (var (cx, cy) in new[] { (0, 0), (n - 7, 0), (0, n - 7) })
            for (int dy = 0; dy < 7; dy++)
                for (int dx = 0; dx < 7; dx++)
                    Assert.Equal(Math.Max(Math.Abs(dx - 3), Math.Abs(dy - 3)) != 2, sym[cx + dx + 4, cy + dy + 4]);
    }

    [Fact]
    public void Long_and_unicode_texts()
    {
        Assert.Null(QrCode.Encode(new string('x', 3000), QrEcc.Low));      // beyond version 40
        // 2900 bytes still fit at the lowest correction level, so the encoder picks the largest
        // version.
        QrSymbol big = QrCode.Encode(new string('x', 2900), QrEcc.Low)!;
        Assert.Equal(40, big.Version);                                     // with version blocks
        Assert.Equal(2900, Decode(big).Text.Length);
        // Called without a level, so the encoder's default applies. Devanagari and the rupee sign
        // need multi-byte text.
        Assert.Equal("नमस्ते ₹500", Decode(QrCode.Encode("नमस्ते ₹500")!).Text);
    }

    [Fact]
    public void Svg_draws_the_symbol_modules_with_the_asked_border()
    {
        QrSymbol sym = QrCode.Encode(Url, QrEcc.Medium)!;
        string svg = QrCodeSvg.FromText(Url, 2, 5);
        int side = sym.Size - 4;                                           // 4-module zone swapped for 2
        // Modules are drawn at a scale of 5, so the width attribute is side × 5 while the viewBox
        // stays in modules.
        Assert.Contains($"viewBox=\"0 0 {side} {side}\" width=\"{side * 5}\"", svg);
        // Each dark module is a one-unit square path. Adding 2 maps SVG coordinates (border 2)
        // back to symbol coordinates (border 4).
        var drawn = Regex.Matches(svg, @"M(\d+),(\d+)h1v1h-1z")
            .Select(m => (int.Parse(m.Groups[1].Value) + 2, int.Parse(m.Groups[2].Value) + 2)).ToHashSet();
        var dark = Enumerable.Range(0, sym.Size).SelectMany(y => Enumerable.Range(0, sym.Size).Where(x => sym[x, y]).Select(x => (x, y))).ToHashSet();
        Assert.Equal(dark, drawn);
    }
}
