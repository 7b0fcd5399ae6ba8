namespace Alnotra.Core.Common.Reporting;

/// <summary>
/// The read surface admin reporting uses to derive payment health.
/// </summary>
public interface IPaymentHealthFacts
{
    /// <summary>
    /// Every attempt created in [fromUtc, toUtc).
    /// </summary>
    Task<IReadOnlyList<PaymentAttemptFact>> AttemptsAsync(
        DateTime fromUtc,
        DateTime toUtc,
        CancellationToken ct = default);
}
