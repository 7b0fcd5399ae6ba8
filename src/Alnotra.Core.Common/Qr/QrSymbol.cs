namespace Alnotra.Core.Common.Qr;

/// <summary>
/// A finished symbol: a fixed square grid of dark/light modules, with the
/// fixed parts already drawn — finder patterns, separators, alignment
/// patterns, timing, the dark module — and the error-corrected data already
/// placed and masked, with the 15-bit format information (and, from version 7,
/// the version information) that carries the correction level and mask choice.
/// </summary>
public sealed class QrSymbol
{
    /// <summary>
    /// Row-major, Size * Size entries: module (x, y) sits at y * Size + x, so with Size 25, [3, 2]
    /// reads index 53.
    /// </summary>
    private readonly bool[] _modules;

    internal QrSymbol(int size, int version, int mask, bool[] modules)
    {
        Size = size;
        Version = version;
        Mask = mask;
        // The array is kept as passed, not copied, so the caller must not change it after
        // construction.
        _modules = modules;
    }

    /// <summary>Total modules along one side, including the quiet zone.</summary>
    public int Size { get; }

    /// <summary>The symbol version, 1 – 40. Versions 7 and above carry two
    /// copies of a version-information block; lower ones none.</summary>
    public int Version { get; }

    /// <summary>The chosen mask pattern, 0 – 7. Encoded with the correction
    /// level as the 15-bit format information.</summary>
    public int Mask { get; }

    /// <summary>True for a dark module. Coordinates index the whole symbol,
    /// quiet zone included, with <c>[0, 0]</c> the top-left.</summary>
    public bool this[int x, int y] => _modules[y * Size + x];
}
