using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Billing;

/// <summary>
/// The single place a subscription's recurring figure is turned into MRR.
/// </summary>
public sealed class MrrCalculator
{
    /// <summary>Monthly equivalent of one recurring charge; zero for an unknown cycle.</summary>
    public static decimal Monthly(decimal amount, BillingCycle cycle) =>
        cycle == BillingCycle.OneTime ? 0m : amount / Math.Max((int)cycle, 1);
}
