using Alnotra.Core.Common.Results;

namespace Alnotra.Core.Data.Billing;

/// <summary>Lock names for the two billing passes.</summary>
public static class BillingRunLocks
{
    /// <summary>
    /// Keep these distinct, since one shared name would make both passes one lock.
    /// </summary>
    public const string Dunning = "billing.run.dunning";
    public const string Invoices = "billing.run.invoices";
}
