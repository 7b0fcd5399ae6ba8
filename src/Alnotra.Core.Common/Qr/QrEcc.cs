namespace Alnotra.Core.Common.Qr;

/// <summary>
/// QR error-correction level. Values match QRCoder's EccLevel ordering
/// (L, M, Q, H).
/// </summary>
public enum QrEcc
{
    /// <summary>
    /// Numbers are explicit so the L, M, Q, H order holds even if members move.
    /// </summary>
    Low = 0,
    Medium = 1,
    Quartile = 2,
    High = 3
}
