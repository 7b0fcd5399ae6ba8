namespace Alnotra.Messaging.Contracts;

/// <summary>
/// SMS spend analysis for a window: period movements (opening, topped-up, charged,
/// refunded, closing) plus a channel × category breakdown and per-day series.
/// </summary>
public sealed record MessageSpendReportDto
{
    public DateTime FromUtc { get; init; }

    public DateTime ToUtc { get; init; }

    /// <summary>
    /// Whether the organisation has a credit account.
    /// </summary>
    public bool HasCreditAccount { get; init; }

    public decimal OpeningBalance { get; init; }

    public decimal ClosingBalance { get; init; }

    public decimal ToppedUp { get; init; }

    public decimal Charged { get; init; }

    public decimal Refunded { get; init; }

    public int ChargedMessages { get; init; }

    public int UnpricedMessages { get; init; }

    /// <summary>
    /// Starts as an empty list when the initializer leaves it out, so readers need no null check.
    /// The property is init-only, but the list itself can still be changed.
    /// </summary>
    public List<MessageSpendChannelDto> ByChannel { get; init; } = [];

    /// <summary>
    /// Same empty default as ByChannel.
    /// </summary>
    public List<MessageSpendDayDto> ByDay { get; init; } = [];
}

/// <summary>One channel × category charge total inside a spend window.</summary>
public sealed record MessageSpendChannelDto(
    string Channel,
    string CategoryCode,
    int Messages,
    int Units,
    decimal Amount);

/// <summary>One day × channel charge total inside a spend window.</summary>
public sealed record MessageSpendDayDto(
    DateOnly Day,
    string Channel,
    int Messages,
    int Units,
    decimal Amount);
