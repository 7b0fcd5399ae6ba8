namespace Alnotra.Controls.Periods;

/// <summary>
/// The shipped <see cref="IPeriodResolver"/> — calendar arithmetic as a default.
///
/// <para>
/// A product with persisted financial years passes them in as a source; a window from that
/// set that holds the day wins, and <see cref="Computed"/> covers every day outside it.
/// </para>
/// </summary>
public sealed class CalendarPeriodResolver : IPeriodResolver
{
    private readonly int _fyStartMonth;
    private readonly Func<CancellationToken, Task<IReadOnlyList<FinancialYear>>>? _yearsSource;

    /// <param name="fyStartMonth">1-12. Indian FY = 4 (April), US FY = 10, calendar FY = 1.</param>
    /// <param name="yearsSource">
    /// Where a product's financial-year windows come from, when it has a persisted set to
    /// honour. Without one, every financial year is pure month arithmetic.
    /// </param>
    public CalendarPeriodResolver(int fyStartMonth = 4,
        Func<CancellationToken, Task<IReadOnlyList<FinancialYear>>>? yearsSource = null)
    {
        if (fyStartMonth is < 1 or > 12) throw new ArgumentOutOfRangeException(nameof(fyStartMonth));
        _fyStartMonth = fyStartMonth;
        _yearsSource = yearsSource;
    }

    /// <summary>
    /// Returns null for an unknown code and for Custom without a valid span. The years source is
    /// called on every financial-year request.
    /// </summary>
    public async Task<DateSpan?> ResolveAsync(string code, DateOnly today, DateSpan? custom, CancellationToken ct = default)
    {
        switch (code)
        {
            case PeriodCodes.Today:
                return new DateSpan(today, today);

            case PeriodCodes.ThisMonth:
            {
                var first = new DateOnly(today.Year, today.Month, 1);
                // The first day of next month minus one gives the month's last day, e.g.
                // 2024-02-01 gives 2024-02-29.
                return new DateSpan(first, first.AddMonths(1).AddDays(-1));
            }

            case PeriodCodes.ThisFinancialYear:
            {
                var years = await LoadYearsAsync(ct).ConfigureAwait(false);
                // If source windows overlap, the first one in source order that holds the day
                // wins.
                var current = years.FirstOrDefault(y => y.Start <= today && today <= y.End);
                return current is not null
                    ? new DateSpan(current.Start, current.End)
                    : Computed(today);
            }

            case PeriodCodes.PreviousFinancialYear:
            {
                var years = await LoadYearsAsync(ct).ConfigureAwait(false);
                var current = years.FirstOrDefault(y => y.Start <= today && today <= y.End);
                if (current is not null)
                {
                    // The prior window is the latest one that ends before the current one starts,
                    // even if there is a gap between them.
                    var prior = years.Where(y => y.End < current.Start)
                                     .OrderByDescending(y => y.End)
                                     .FirstOrDefault();
                    if (prior is not null) return new DateSpan(prior.Start, prior.End);
                }
                var anchor = current is not null
                    ? new DateSpan(current.Start, current.End)
                    : Computed(today);
                // With April start, an anchor of 2024-04-01..2025-03-31 gives 2024-03-31, so
                // 2023-04-01..2024-03-31. A sourced window with no earlier sourced one falls back
                // the same way.
                return Computed(anchor.From.AddDays(-1));
            }

            case PeriodCodes.Custom:
                return custom is { IsValid: true } ? custom : null;

            default:
                return null;
        }
    }

    /// <summary>The financial year holding the day by pure month arithmetic, ignoring any
    /// source. Exposed because a product that supplies a year set needs the fallback for
    /// days outside every window it holds, and re-deriving it there would be a second copy
    /// of this rule.</summary>
    public DateSpan Computed(DateOnly day)
    {
        // Months before the start month belong to a year that began last calendar year. With start
        // 4, 2025-02-10 gives 2024-04-01..2025-03-31.
        int year = day.Month >= _fyStartMonth ? day.Year : day.Year - 1;
        var start = new DateOnly(year, _fyStartMonth, 1);
        return new DateSpan(start, start.AddYears(1).AddDays(-1));
    }

    private async Task<IReadOnlyList<FinancialYear>> LoadYearsAsync(CancellationToken ct) =>
        _yearsSource is null
            ? Array.Empty<FinancialYear>()
            : await _yearsSource(ct).ConfigureAwait(false);
}
