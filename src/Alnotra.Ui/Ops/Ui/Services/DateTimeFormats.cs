namespace Alnotra.Ops.Ui.Services;

/// <summary>The machine forms the browser's date and time inputs post, whatever the page language.</summary>
public static class DateTimeFormats
{
    /// <summary>An <c>&lt;input type="datetime-local"&gt;</c> value, e.g. <c>2024-03-05T14:30</c>.</summary>
    public const string MachineLocal = "yyyy-MM-ddTHH:mm";

    /// <summary>An <c>&lt;input type="date"&gt;</c> value, e.g. <c>2024-03-05</c>.</summary>
    public const string MachineDate = "yyyy-MM-dd";

    /// <summary>An <c>&lt;input type="time"&gt;</c> value, e.g. <c>14:30</c>.</summary>
    public const string MachineTime = "HH:mm";
}
