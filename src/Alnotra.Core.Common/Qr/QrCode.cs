namespace Alnotra.Core.Common.Qr;

using System;
using Net.Codecrete.QrCodeGenerator;

/// <summary>
/// Text to a finished <see cref="QrSymbol"/>. The standard work — segment modes, Reed-Solomon
/// error correction, module placement and the lowest-penalty mask — is done by the QR code
/// generator package; this class picks the smallest version that fits and adds the quiet zone.
/// </summary>
public static class QrCode
{
    /// <summary>Light modules around the symbol on each side, the four the QR standard asks for.</summary>
    public const int QuietZone = 4;

    /// <summary>
    /// Encodes the text (numeric, alphanumeric or UTF-8 bytes, whichever is shortest) at the given
    /// correction level. Null when the text does not fit even a version-40 symbol.
    /// </summary>
    public static QrSymbol? Encode(string text, QrEcc ecc = QrEcc.Medium)
    {
        Net.Codecrete.QrCodeGenerator.QrCode code;
        try
        {
            code = Net.Codecrete.QrCodeGenerator.QrCode.EncodeText(text, Level(ecc));
        }
        catch (DataTooLongException)
        {
            return null;
        }

        int size = code.Size + 2 * QuietZone;
        var modules = new bool[size * size];
        for (int y = 0; y < code.Size; y++)
            for (int x = 0; x < code.Size; x++)
                modules[(y + QuietZone) * size + x + QuietZone] = code.GetModule(x, y);
        return new QrSymbol(size, code.Version, code.Mask, modules);
    }

    private static Net.Codecrete.QrCodeGenerator.QrCode.Ecc Level(QrEcc ecc) => ecc switch
    {
        QrEcc.Low => Net.Codecrete.QrCodeGenerator.QrCode.Ecc.Low,
        QrEcc.Medium => Net.Codecrete.QrCodeGenerator.QrCode.Ecc.Medium,
        QrEcc.Quartile => Net.Codecrete.QrCodeGenerator.QrCode.Ecc.Quartile,
        QrEcc.High => Net.Codecrete.QrCodeGenerator.QrCode.Ecc.High,
        _ => throw new ArgumentOutOfRangeException(nameof(ecc), ecc, null),
    };
}
