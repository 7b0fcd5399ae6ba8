using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Plans;

/// <summary>
/// Everything decided about changing one add-on's quantity.
/// </summary>
public sealed record AddOnQuote(
    int AddOnId,
    string Code,
    string Name,
    int FromQuantity,
    int ToQuantity,
    bool Immediate,
    DateOnly EffectiveOn,
    decimal? UnitPrice,
    BillingCycle Cycle,
    decimal PeriodUnitPrice,       // the per-unit price for the whole period this change runs in
    int DaysLeft,
    int PeriodDays,
    decimal Charge,
    decimal Gst,
    decimal Total,
    bool NeedsApproval,
    bool Withdraws = false,        // the scheduled change is withdrawn — the user is staying at the current quantity
    decimal SetupFee = 0m,
    DateOnly? TermEndsOn = null)
{
    public string Summary
    {
        get
        {
            // Checked first, so a withdrawal overrides any difference between the quantities.
            if (Withdraws)
                return $"The scheduled change is withdrawn; {Name} stays at {FromQuantity}.";

            // Only a strict increase lands here; an unchanged quantity falls through to the
            // reduction wording below. A known term end gives a dated message that notes any
            // set-up fee.
            if (ToQuantity > FromQuantity)
                return TermEndsOn is { } until
                    ? $"{Name}: {ToQuantity} from today until {until:dd MMM yyyy}; {(Total > 0m ? $"₹{Total:0.00} including GST{(SetupFee > 0m ? $" (set-up ₹{SetupFee:0.00} included)" : "")}." : "nothing to pay now.")}"
                    : $"{Name}: {ToQuantity} from today; {(Total > 0m ? $"₹{Total:0.00} including GST {(Cycle == BillingCycle.OneTime ? "once" : "for the rest of this period")}." : "nothing to pay now.")}";

            // Zero reads as removal rather than "down to 0".
            var target = ToQuantity == 0 ? "removed" : $"down to {ToQuantity}";
            return Immediate
                ? $"{Name} {target} today; no refund."
                : $"{Name} {target} from {EffectiveOn:dd MMM yyyy}; nothing to pay now.";
        }
    }
}
