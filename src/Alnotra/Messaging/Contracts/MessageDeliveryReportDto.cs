/*
 * Immutable report record holding totals for a time window plus per-channel, per-event and per-day
 * breakdowns; its init-only properties are set with an object initializer or a with-expression.
 */
using System;
using System.Collections.Generic;

namespace Alnotra.Messaging.Contracts;

public sealed record MessageDeliveryReportDto
{
    public DateTime FromUtc { get; init; }

    public DateTime ToUtc { get; init; }

    public int Total { get; init; }

    public int Sent { get; init; }

    public int Delivered { get; init; }

    public int Read { get; init; }

    public int Unsuccessful { get; init; }

    public int Skipped { get; init; }

    public int InFlight { get; init; }

    public int HeldForCredit { get; init; }

    public int AwaitingReconciliation { get; init; }

    public decimal SuccessRatePercentage { get; init; }

    /// <summary>
    /// Each breakdown list starts empty, so it is non-null unless an initializer assigns null.
    /// </summary>
    public List<MessageDeliveryChannelDto> ByChannel { get; init; } = [];

    public List<MessageDeliveryEventDto> ByEvent { get; init; } = [];

    public List<MessageDeliveryDayDto> ByDay { get; init; } = [];
}
