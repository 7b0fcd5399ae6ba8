using System;

namespace Alnotra.Core.Data.Entities;

/// <summary>Opening hours of one weekday within a named business calendar.</summary>
public class BusinessCalendar
{
    public int Id { get; set; }
    public string CalendarCode { get; set; } = default!;
    public byte Weekday { get; set; }
    /// <summary>
    /// Both nullable, so a weekday row may carry no hours at all.
    /// </summary>
    public TimeOnly? OpensAt { get; set; }
    public TimeOnly? ClosesAt { get; set; }
}
