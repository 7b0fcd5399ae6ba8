using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

/// <summary>The outcome of recording collected funds: the payment, whether it was a duplicate, and the
/// amounts matched to the invoices it settles.</summary>
public sealed record PaymentRecorded(
    BillingPayment Payment,
    bool Duplicate,
    IReadOnlyList<(Guid InvoiceId, decimal Amount)> Allocations);
