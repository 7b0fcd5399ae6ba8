namespace Alnotra.Core.Common.Time;

/// <summary>
/// Injectable UTC clock. Newly written code uses this rather than calling
/// DateTime.UtcNow / DateTimeOffset.UtcNow directly.
/// </summary>
public interface IClock
{
    /// <summary>
    /// Tests can substitute a fixed time, making time-dependent results repeatable.
    /// </summary>
    DateTime UtcNow { get; }
}
