using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Plans;

/// <summary>
/// The preview of a plan move -- nothing settled, consumed or written. Prices only: no limit is
/// checked and no capability is matched.
///
/// <see cref="Credit"/> and <see cref="Charge"/> make up <see cref="Net"/>; <see cref="Gst"/> on it
/// gives <see cref="Total"/>. A quantity change carries its <see cref="Quantity"/>, and
/// <paramref name="Charges"/> lists the individual lines where there are several.
/// </summary>
public sealed record SubscriptionQuote(
    SubscriptionChangeType Type,
    bool Immediate,
    DateOnly EffectiveOn,
    string FromPlan,
    string ToPlan,
    BillingCycle ToCycle,
    decimal? NewPrice,
    int DaysLeft,
    int PeriodDays,
    decimal Credit,
    decimal Charge,
    decimal Net,
    decimal Gst,
    decimal Total,
    PriceBreakdown? Breakdown = null,
    int? Quantity = null,
    decimal CreditBack = 0m,
    IReadOnlyList<ChargeLine>? Charges = null)
{
    /// <summary>The line about the credit for unused time, or <c>null</c> when nothing is credited back.</summary>
    public string? CreditText => CreditBack > 0m
        ? $"₹{CreditBack:0.00} credit for the unused time, spent on the next invoices."
        : null;

    /// <summary>A one-line summary of the move for the customer.</summary>
    public string Summary => Type switch
    {
        SubscriptionChangeType.Start
            => $"Starts on {ToPlan} from {EffectiveOn:dd MMM yyyy}.",
        SubscriptionChangeType.QuantityChanged when !Immediate
            => $"{ToPlan}: {Quantity} from the renewal on {EffectiveOn:dd MMM yyyy}; nothing to pay now.",
        SubscriptionChangeType.QuantityChanged when Total == 0m
            => $"{ToPlan}: {Quantity} from today; nothing to pay now.",
        SubscriptionChangeType.QuantityChanged
            => $"{ToPlan}: {Quantity} from today; ₹{Total:0.00} including GST for the rest of this period.",
        _ when !Immediate
            => $"Moves to {ToPlan} at renewal on {EffectiveOn:dd MMM yyyy}; nothing to pay now.",
        _ when Total == 0m && CreditBack > 0m
            => $"Moves to {ToPlan} now; nothing to pay now and ₹{CreditBack:0.00} is credited for the unused time.",
        _ when Total == 0m => $"Moves to {ToPlan} now; nothing to pay now.",
        _ => $"Moves to {ToPlan} now; ₹{Total:0.00} including GST for the rest of this period.",
    };
}
