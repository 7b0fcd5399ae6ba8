using System.Globalization;

namespace Alnotra.Admin.Services;

public static class OpsFileEndpoints
{
    /// <summary>
    /// A leading =, +, -, @, tab or carriage return gets an apostrophe so spreadsheet apps read the
    /// cell as text, not a formula. For example, -5 becomes "'-5". Inner quotes are doubled.
    /// </summary>
    private static string Csv(string v)
    {
        var safe = v.Length > 0 && v[0] is '=' or '+' or '-' or '@' or '\t' or '\r' ? "'" + v : v;
        return "\"" + safe.Replace("\"", "\"\"", StringComparison.Ordinal) + "\"";
    }

    /// <summary>A dashboard metric's from/to local (UTC+05:30) dates to the
    /// half-open UTC window. Invalid input falls back to the last 30 local
    /// days, inverted input is swapped, and a window is capped to 366 days.</summary>
    public static (DateTime From, DateTime ToExclusive) AssistRange(string? from, string? to)
    {
        // The offset is 330 minutes, which is UTC+05:30. Today is taken from that local clock, not
        // from the UTC date.
        var offset = TimeSpan.FromMinutes(330);
        var now = DateOnly.FromDateTime(DateTime.UtcNow + offset);
        DateOnly f = DateOnly.TryParseExact(from, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var pf) ? pf : now.AddDays(-30);
        DateOnly t = DateOnly.TryParseExact(to, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var pt) ? pt : now;
        // The swap runs before the cap, so the cap always measures a forward range.
        if (t < f) (f, t) = (t, f);
        // The cap keeps "to" and moves "from". A day-number gap of 366 still passes, which is 367
        // local days inclusive.
        if (t.DayNumber - f.DayNumber > 366) f = t.AddDays(-366);
        // Local midnight minus 05:30 gives the UTC start. A single local day D gives D-1 18:30 UTC
        // up to D 18:30 UTC, exclusive.
        return (f.ToDateTime(TimeOnly.MinValue, DateTimeKind.Utc) - offset, t.AddDays(1).ToDateTime(TimeOnly.MinValue, DateTimeKind.Utc) - offset);
    }
}
