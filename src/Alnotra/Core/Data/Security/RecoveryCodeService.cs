namespace Alnotra.Core.Data.Security;

/// <summary>
/// Single-use recovery codes.
/// </summary>
public sealed class RecoveryCodeService
{
    /// <summary>How many codes make up one set.</summary>
    public const int CodeCount = 10;
}
