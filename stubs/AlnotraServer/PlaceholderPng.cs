// A stand-in for the Alnotra server, for development only; not the product.
using System.Buffers.Binary;
using System.IO.Compression;
using System.Text;

namespace Alnotra.Stubs.AlnotraServer;

/// <summary>
/// Blank placeholder slides: a PNG of one soft colour per page, with as many white squares along
/// the top as the page's number, so a presenter can tell the pages apart.
/// </summary>
public static class PlaceholderPng
{
    static readonly uint[] CrcTable = Enumerable.Range(0, 256).Select(n =>
    {
        var c = (uint)n;
        for (var k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
        return c;
    }).ToArray();

    public static byte[] Make(int width, int height, int pageNo)
    {
        // A hue per page, kept light.
        var hue = (pageNo * 67) % 360 / 360.0;
        var (r, g, b) = ((byte)(200 + 55 * Wave(hue)), (byte)(200 + 55 * Wave(hue + 1 / 3.0)), (byte)(200 + 55 * Wave(hue + 2 / 3.0)));

        var raw = new byte[height * (1 + width * 3)];
        for (var y = 0; y < height; y++)
        {
            var row = y * (1 + width * 3);
            raw[row] = 0; // filter: none
            for (var x = 0; x < width; x++)
            {
                var mark = y is >= 12 and < 24 && x >= 12 && (x - 12) % 18 < 12 && (x - 12) / 18 < pageNo;
                raw[row + 1 + x * 3] = mark ? (byte)255 : r;
                raw[row + 2 + x * 3] = mark ? (byte)255 : g;
                raw[row + 3 + x * 3] = mark ? (byte)255 : b;
            }
        }

        using var png = new MemoryStream();
        png.Write([0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A]);
        var header = new byte[13];
        BinaryPrimitives.WriteInt32BigEndian(header, width);
        BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
        header[8] = 8; // bit depth
        header[9] = 2; // colour type: RGB
        Chunk(png, "IHDR", header);
        using (var packed = new MemoryStream())
        {
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, leaveOpen: true)) z.Write(raw);
            Chunk(png, "IDAT", packed.ToArray());
        }
        Chunk(png, "IEND", []);
        return png.ToArray();
    }

    static double Wave(double t) => (Math.Cos(2 * Math.PI * t) + 1) / 2;

    static void Chunk(Stream png, string type, byte[] data)
    {
        Span<byte> four = stackalloc byte[4];
        BinaryPrimitives.WriteInt32BigEndian(four, data.Length);
        png.Write(four);
        var typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
        png.Write(typed);
        var crc = 0xFFFFFFFFu;
        foreach (var x in typed) crc = CrcTable[(crc ^ x) & 0xFF] ^ (crc >> 8);
        BinaryPrimitives.WriteUInt32BigEndian(four, crc ^ 0xFFFFFFFFu);
        png.Write(four);
    }
}
