namespace Alnotra.Core.Data.Security;

/// <summary>
/// The secret key behind <see cref="StepUpService"/>.
/// </summary>
public sealed class StepUpPepper
{
    /// <summary>The key bytes.</summary>
    public byte[] Bytes { get; set; } = null!;
}
