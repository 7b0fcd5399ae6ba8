/*
 * Declares the refund input and result records and a template-name constant for the refund
 * service.
 */
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

public sealed record RefundInput(string PaymentKey, string GatewayRefundId, decimal Amount, DateTime RefundedAtUtc);
/// <summary>
/// Carries the stored refund, a duplicate flag and the credit notes returned with it.
/// </summary>
public sealed record RefundRecorded(PaymentRefund Refund, bool Duplicate, IReadOnlyList<CreditNote> CreditNotes);

public sealed class PaymentRefundService
{
    public const string Template = "RefundIssued";
}
