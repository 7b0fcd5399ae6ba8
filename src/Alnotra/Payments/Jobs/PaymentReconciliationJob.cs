/*
 * Names the payment reconciliation job through one constant.
 */
namespace Alnotra.Payments.Jobs;

public sealed class PaymentReconciliationJob
{
    public const string JobName = "payments.reconcile";
}
