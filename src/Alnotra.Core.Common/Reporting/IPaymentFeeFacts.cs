namespace Alnotra.Core.Common.Reporting;

/// <summary>
/// What payment-gateway processing costs, read off the bill.
///
/// Every fee charge was recorded at capture as the gateway reported it, and
/// this seam reads it back so the fee account on the P&amp;L is a sum rather
/// than an estimate.
///
/// Revenue from tenants is the full amount charged; gateway fees are a
/// separate expense.
///
/// Fee facts carry money only: no account identifiers, no holder names.
/// </summary>
public interface IPaymentFeeFacts
{
    /// <summary>Every gateway fee charge whose transaction settled in the
    /// half-open window <c>[fromUtc, toUtc)</c>, oldest first.</summary>
    Task<IReadOnlyList<PaymentFeeFact>> FeesAsync(
        DateTime fromUtc, DateTime toUtc, CancellationToken ct = default);

    /// <summary>Fee charges for a known set of payment ids, oldest first.
    /// The caller holds the payments, so no foreign-schema join is needed.</summary>
    Task<IReadOnlyList<PaymentFeeFact>> ForPaymentsAsync(
        IReadOnlyCollection<Guid> paymentIds, CancellationToken ct = default);

    /// <summary>
    /// Payment-gateway processing cost for the window by
    /// product (null when not attributable) and gateway, as reported by
    /// the gateway.
    /// </summary>
    Task<IReadOnlyList<PaymentFeeSummary>> SummaryAsync(
        DateTime fromUtc, DateTime toUtc, CancellationToken ct = default);

    /// <summary>
    /// Failed payments in <c>[fromUtc, toUtc)</c> with their decline
    /// reasons already classified at capture into operator vocabulary.
    /// Default so existing implementers compile unchanged.
    /// </summary>
    public Task<IReadOnlyList<FailedPaymentFact>> FailedAsync(
        DateTime fromUtc, DateTime toUtc,
        string purpose,
        CancellationToken ct = default)
        => Task.FromResult<IReadOnlyList<FailedPaymentFact>>(null!);
}

/// <summary>
/// One fee charge belonging to one payment.
/// Money is decimal, converted from gateway minor units at the repository.
/// </summary>
public sealed record PaymentFeeFact(
    Guid PaymentId,
    Guid TenantId,
    short? ProductId,
    string Gateway,
    decimal Amount,
    decimal Tax,
    /// <summary>The charge's own received_at UTC.</summary>
    DateTime ReceivedAtUtc);

/// <summary>Fee charges grouped by product and gateway. The read model
/// keeps decimal; the API boundary converts.</summary>
public sealed record PaymentFeeSummary(
    /// <summary>Null when the gateway could not attribute the charge.</summary>
    short? ProductId,
    /// <summary>The gateway name as reported, not the internal enum,
    /// so a charge naming a provider we have not configured still appears.</summary>
    string Provider,
    int Payments,
    decimal Collected,
    decimal Fee,
    decimal TaxOnFee);

/// <summary>One failed payment with its classified decline reason.</summary>
public sealed record FailedPaymentFact(
    Guid PaymentId,
    Guid TenantId,
    short? ProductId,
    decimal Amount,
    string Classification,
    string Reason,
    DateTime FailedAtUtc,
    bool Autopay);

/// <summary>Payment attempts counted per product, gateway account and status.</summary>
public sealed record PaymentAttemptFact(
    short? ProductId,
    string Provider,
    Guid GatewayAccountId,
    string AccountName,
    string AccountKind,
    string Status,
    int Count,
    decimal Amount);
