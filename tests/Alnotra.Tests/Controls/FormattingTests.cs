/*
 * Checks the formatting helpers behind the controls: Indian digit grouping and its lenient parser,
 * amounts in words in lakhs and crores, and hot-key chord normalisation. It also covers period
 * resolution by calendar arithmetic or from a supplied list of financial years. The resolver is
 * awaited because the years may come from an asynchronous source.
 */
using Alnotra.Controls.Formatting;
using Alnotra.Controls.Periods;
using Alnotra.Controls.Services;

namespace Alnotra.Tests.Controls;

public class FormattingTests
{
    [Fact]
    public void Indian_grouping_formats_and_both_groupings_parse_back()
    {
        // Indian grouping keeps the last three digits together and pairs the rest, so 12345678.9
        // reads 1,23,45,678.90. Two decimals are the default, and a negative that rounds to zero
        // prints without a sign.
        Assert.Equal("1,23,45,678.90", IndianNumber.Format(12345678.9m));
        Assert.Equal("12,34,567", IndianNumber.Format(1234567m, 0));
        Assert.Equal("999.00", IndianNumber.Format(999m));
        Assert.Equal("-1,00,000.50", IndianNumber.Format(-100000.5m));
        Assert.Equal("0.00", IndianNumber.Format(-0.004m));
        // With grouping off the digits stay plain. Null gives an empty string, and asking for
        // seven decimals throws.
        Assert.Equal("100000.000", IndianNumber.Format(100000m, 3, grouping: false));
        Assert.Equal(string.Empty, IndianNumber.Format((decimal?)null));
        Assert.Throws<ArgumentOutOfRangeException>(() => IndianNumber.Format(1m, 7));

        // Parsing accepts either grouping, and a leading Rs. or ₹ with the sign after it.
        // Exponents, a sign before the prefix, a lone sign or point, and two points all fail.
        Assert.True(IndianNumber.TryParse("12,34,567.89", out var indian));
        Assert.True(IndianNumber.TryParse("1,234,567.89", out var west));
        Assert.Equal(1234567.89m, indian);
        Assert.Equal(indian, west);
        Assert.True(IndianNumber.TryParse("Rs. 1,000", out var rs));
        Assert.Equal(1000m, rs);
        Assert.True(IndianNumber.TryParse("₹ -5", out var rupee));
        Assert.Equal(-5m, rupee);
        foreach (var bad in new[] { "", "  ", "abc", "1e5", "-Rs.5", "-", ".", "1.2.3" })
            Assert.False(IndianNumber.TryParse(bad, out _), bad);
    }

    [Fact]
    public void Amounts_read_in_lakhs_and_crores()
    {
        // Numbers read on the Indian scale of crore, lakh, thousand and hundred. Above a crore the
        // count of crores is itself read, so 10^12 is One Lakh Crore.
        Assert.Equal("One Crore Twenty Three Lakh Forty Five Thousand Six Hundred Seventy Eight", AmountInWords.Number(12345678));
        Assert.Equal("One Lakh Crore", AmountInWords.Number(1_000_000_000_000));
        Assert.Equal("Minus Twelve", AmountInWords.Number(-12));
        // Amount rounds to paise first, so 9.999 becomes ten rupees with no paise. A zero rupee
        // part is still spoken, the sign leads the whole phrase, and the Only suffix can be
        // replaced.
        Assert.Equal("Rupees Forty Five Thousand Six Hundred Seventy Eight and Twelve Paise Only", AmountInWords.Amount(45678.12m));
        Assert.Equal("Rupees Ten Only", AmountInWords.Amount(9.999m));
        Assert.Equal("Rupees Zero and Fifty Paise Only", AmountInWords.Amount(0.50m));
        Assert.Equal("Minus Rupees One and Fifty Paise Only", AmountInWords.Amount(-1.5m));
        Assert.Equal("Rupees One Hundred", AmountInWords.Amount(100m, suffix: ""));
        // long.MinValue has no positive long counterpart, and it is rejected as out of range.
        Assert.Throws<ArgumentOutOfRangeException>(() => AmountInWords.Number(long.MinValue));
    }

    [Fact]
    public void Hot_keys_normalise_to_one_form()
    {
        // Aliases map to one name: control, cmd and meta to ctrl, option to alt, return to enter,
        // del to delete, esc to escape. Spaces are trimmed and case lowered, and modifiers come
        // before the key with ctrl ahead of alt and shift.
        Assert.Equal("ctrl+shift+enter", HotKey.Normalize("shift+control+return"));
        Assert.Equal("ctrl+s", HotKey.Normalize(" cmd + S "));
        Assert.Equal("ctrl+alt+delete", HotKey.Normalize("option+del+meta"));
        Assert.Equal("escape", HotKey.Normalize("Esc"));
        Assert.Equal("f5", new HotKey("F5", () => Task.CompletedTask).Combo);
        // A chord of modifiers only, or a blank one, has no key and throws.
        Assert.Throws<ArgumentException>(() => HotKey.Normalize("ctrl+shift"));
        Assert.Throws<ArgumentException>(() => HotKey.Normalize(" "));
    }

    [Fact]
    public async Task Periods_resolve_by_calendar_and_by_sourced_years()
    {
        // The default resolver starts the year in April, a start month of 1 gives the calendar
        // year, and 13 throws.
        IPeriodResolver april = new CalendarPeriodResolver();
        var day = new DateOnly(2025, 2, 10);
        Assert.Equal(new DateSpan(day, day), await april.ResolveAsync(PeriodCodes.Today, day));
        // This month ends on the month's real last day, including a leap-year February.
        Assert.Equal(new DateSpan(new(2024, 2, 1), new(2024, 2, 29)), await april.ResolveAsync(PeriodCodes.ThisMonth, new(2024, 2, 15)));
        Assert.Equal(new DateSpan(new(2024, 4, 1), new(2025, 3, 31)), await april.ResolveAsync(PeriodCodes.ThisFinancialYear, day));
        Assert.Equal(new DateSpan(new(2023, 4, 1), new(2024, 3, 31)), await april.ResolveAsync(PeriodCodes.PreviousFinancialYear, day));
        Assert.Equal(new DateSpan(new(2025, 1, 1), new(2025, 12, 31)), await ((IPeriodResolver)new CalendarPeriodResolver(1)).ResolveAsync(PeriodCodes.ThisFinancialYear, day));
        // Codes are case-sensitive, so the lower-case form is unknown and gives null. Custom
        // returns the given span, or null when it ends before it starts; a one-day span is valid.
        Assert.Null(await april.ResolveAsync("this_fy", day));
        Assert.Null(await april.ResolveAsync(PeriodCodes.Custom, day, new DateSpan(day, day.AddDays(-1))));
        Assert.Equal(new DateSpan(day, day), await april.ResolveAsync(PeriodCodes.Custom, day, new DateSpan(day, day)));
        Assert.Throws<ArgumentOutOfRangeException>(() => new CalendarPeriodResolver(13));

        // Sourced windows win where they hold the day; the one before may be across a gap.
        var years = new FinancialYear[] { new(new(2024, 1, 1), new(2025, 3, 31)), new(new(2022, 4, 1), new(2023, 3, 31)) };
        IPeriodResolver sourced = new CalendarPeriodResolver(4, _ => Task.FromResult<IReadOnlyList<FinancialYear>>(years));
        // The sourced window that holds the day is used as it stands, even though it runs fifteen
        // months.
        Assert.Equal(new DateSpan(new(2024, 1, 1), new(2025, 3, 31)), await sourced.ResolveAsync(PeriodCodes.ThisFinancialYear, day));
        // The previous year is the sourced window before the current one, not the twelve months
        // before it.
        Assert.Equal(new DateSpan(new(2022, 4, 1), new(2023, 3, 31)), await sourced.ResolveAsync(PeriodCodes.PreviousFinancialYear, day));
        // Outside every window the arithmetic answers.
        Assert.Equal(new DateSpan(new(2026, 4, 1), new(2027, 3, 31)), await sourced.ResolveAsync(PeriodCodes.ThisFinancialYear, new(2026, 5, 1)));
        // This day lies in the earliest window, which has none before it, so the previous year
        // falls back to April arithmetic.
        Assert.Equal(new DateSpan(new(2021, 4, 1), new(2022, 3, 31)), await sourced.ResolveAsync(PeriodCodes.PreviousFinancialYear, new(2022, 6, 1)));
    }
}
