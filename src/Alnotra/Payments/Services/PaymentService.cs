/*
 * Holds a payment error code and numeric limits as compile-time constants.
 */
namespace Alnotra.Payments.Services;

public sealed class PaymentService
{
    public const string CurrencyUnsupported = "payment.currency_unsupported";
    public const int MaxTransferAttempts = 20;
    public const decimal MaxAmount = 1_000_000m;
}
