using Alnotra.Core.Common.Enums;
namespace Alnotra.Core.Data.Lifecycle
{
    /// <summary>One (cycle, amount, setupFee) price row</summary>
    public sealed record CatalogPrice(BillingCycle Cycle, decimal Amount, decimal SetupFee)
    {
    }
}
