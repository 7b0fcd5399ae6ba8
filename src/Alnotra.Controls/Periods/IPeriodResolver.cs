namespace Alnotra.Controls.Periods;

/// <summary>
/// Turns a period code into its dates, anchored on a given day. <see cref="CalendarPeriodResolver"/>
/// is the shipped one; a product with its own financial years registers another.
/// </summary>
public interface IPeriodResolver
{
    /// <summary>
    /// The span a <see cref="PeriodCodes"/> code stands for on <paramref name="today"/>, or null
    /// when the code is unknown. Custom answers <paramref name="custom"/> when it is a valid span.
    /// </summary>
    Task<DateSpan?> ResolveAsync(string code, DateOnly today, DateSpan? custom = null, CancellationToken ct = default);
}
