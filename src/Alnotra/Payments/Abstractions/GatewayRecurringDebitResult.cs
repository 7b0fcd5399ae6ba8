/*
 * Immutable recurring-debit result whose Debited and AwaitingConfirmation flags default to false.
 */
namespace Alnotra.Payments.Abstractions;

/// <summary>
/// Outcome of a recurring (debit-again) capture.
/// </summary>
public sealed record GatewayRecurringDebitResult
{
    public bool Debited { get; init; }

    public bool AwaitingConfirmation { get; init; }

    public string? ProviderPaymentId { get; init; }
    public string? ErrorDetail { get; init; }
    public string? ProviderErrorCode { get; init; }
    /// <summary>
    /// Defaults to true, so any result built without setting it counts as retryable.
    /// </summary>
    public bool IsRetryable { get; init; } = true;
}
