namespace Alnotra.Messaging.Contracts;

/// <summary>
/// One calendar day's delivery performance on one channel and event code: totals of
/// sent, delivered, unsuccessful and in-flight messages plus the success rate as a percentage.
/// </summary>
public sealed record MessageDeliveryDayDto(
    DateOnly Day,
    string EventCode,
    string Channel,
    int Total,
    int Sent,
    int Delivered,
    int Unsuccessful,
    int InFlight,
    decimal SuccessRatePercentage);
