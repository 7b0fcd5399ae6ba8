namespace Alnotra.Core.Common.Time;

using System;
using System.Globalization;

/// <summary>
/// India Standard Time, the one clock every Alnotra screen, report and period boundary is read on.
/// IST is a fixed UTC+05:30 with no daylight saving, so no time-zone database is needed and the
/// answer is the same on every host.
/// </summary>
public static class Ist
{
    public static readonly TimeSpan Offset = new(5, 30, 0);

    /// <summary>
    /// The IST wall-clock time of a UTC instant. The value is taken as UTC whatever its Kind; the
    /// result is Unspecified, being a local time of a zone that is not this machine's.
    /// </summary>
    public static DateTime FromUtc(DateTime utc) =>
        DateTime.SpecifyKind(utc.Add(Offset), DateTimeKind.Unspecified);

    /// <summary>A UTC instant as 24-hour IST: "05 Mar 2025, 14:30 IST".</summary>
    public static string Format(DateTime utc) =>
        FromUtc(utc).ToString("dd MMM yyyy, HH:mm", CultureInfo.InvariantCulture) + " IST";
}
