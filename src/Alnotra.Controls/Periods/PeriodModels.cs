/*
 * Defines the string codes the period resolver switches on, and the immutable records that carry a
 * resolved date range, a persisted financial-year window, a chosen period and a labelled option.
 */
namespace Alnotra.Controls.Periods;

public static class PeriodCodes
{
    public const string Today = "TODAY";
    public const string ThisMonth = "THIS_MONTH";
    public const string ThisFinancialYear = "THIS_FY";
    public const string PreviousFinancialYear = "PREV_FY";
    public const string Custom = "CUSTOM";

    /// <summary>True for the codes the shipped resolver understands.</summary>
    public static bool IsKnown(string? code) => code is not null && All.Contains(code);

    /// <summary>
    /// IsKnown matches against this list by exact, case-sensitive comparison, so "today" is not
    /// known.
    /// </summary>
    public static IReadOnlyList<string> All { get; } =
        [Today, ThisMonth, ThisFinancialYear, PreviousFinancialYear, Custom];
}

public sealed record DateSpan(DateOnly From, DateOnly To)
{
    /// <summary>
    /// Both ends count as inclusive, so a one-day span has From equal to To and is valid; a custom
    /// span that fails this resolves to null.
    /// </summary>
    public bool IsValid => From <= To;
}

public sealed record FinancialYear(DateOnly Start, DateOnly End);

public sealed record PeriodSelection(string Code, DateOnly From, DateOnly To);

public sealed record PeriodOption(string Code, string Label);
