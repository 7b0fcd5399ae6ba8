using System.Collections.Immutable;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing
{
    /// <summary>What a revenue schedule sync did: invoices scheduled, credit notes applied, void rows removed.</summary>
    public sealed record RevenueSyncResult(int InvoicesScheduled, int CreditNotesApplied, int VoidRowsRemoved);

    /// <summary>One month of revenue: what was billed, what was earned, and what is still waiting to be.</summary>
    public sealed record RevenueMonth(DateOnly Month, decimal Booked, decimal Recognised,
                                      decimal DeferredClosing, IReadOnlyDictionary<short, decimal> ByProduct,
                                      decimal Unassigned);

    /// <summary>Revenue over a range, month by month, with the totals over the range and the deferred
    /// balance at its close.</summary>
    public sealed record RevenueReport(DateOnly From, DateOnly To, IReadOnlyList<RevenueMonth> Months,
                                       IReadOnlyDictionary<short, string> Products)
    {
        /// <summary>
        /// These are flows and are summed over the months. DeferredClosing is a balance and is not
        /// added up. An empty range gives 0.
        /// </summary>
        public decimal Recognised => Months.Sum(m => m.Recognised);
        public decimal Booked => Months.Sum(m => m.Booked);
        /// <summary>
        /// The last entry is taken as the range's close, so Months must run oldest first. An empty
        /// range closes at 0.
        /// </summary>
        public decimal DeferredClosing => Months.Count == 0 ? 0m : Months[^1].DeferredClosing;
    }
}
