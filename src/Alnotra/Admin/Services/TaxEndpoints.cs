namespace Alnotra.Admin.Services;

using System.Globalization;

using Alnotra.Core.Data;
using Alnotra.Core.Data.Billing;
using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Tenancy;

/// <summary>Staff billing copy of the GST, TDS and income-tax statements.</summary>
public static class TaxEndpoints
{
    /// <summary>
    /// Resolve the requested revenue range. A missing or malformed start falls back to
    /// 1 Apr of the current financial year; a missing or malformed end falls back to the
    /// first day of the month two months after today's.
    /// </summary>
    public static (DateOnly From, DateOnly To) RevenueRange(string? from, string? to, DateOnly today) =>
        (
            ParseMonth(from) ?? new DateOnly(today.Month >= 4 ? today.Year : today.Year - 1, 4, 1),
            ParseMonth(to) ?? new DateOnly(today.Year, today.Month, 1).AddMonths(2));

    /// <summary>
    /// "-01" is appended, so only "yyyy-MM" input parses. Null, empty or a full date like
    /// "2024-05-10" fails and yields null. If today is in February of year Y, the defaults are 1
    /// Apr of Y-1 and 1 Apr of Y.
    /// </summary>
    internal static DateOnly? ParseMonth(string? s) =>
        DateOnly.TryParseExact(s + "-01", "yyyy-MM-dd",
                CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)
            ? d
            : null;
}
