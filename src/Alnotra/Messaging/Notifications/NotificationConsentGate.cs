namespace Alnotra.Messaging.Notifications;

/// <summary>
/// Consent contracts for outbound messaging: the consent-relevant
/// customer fields and the resulting send decision.
/// </summary>
public static class NotificationConsentGate
{
    /// <summary>
    /// Minimal consent-relevant fields of a customer.
    /// </summary>
    public sealed record ConsentSnapshot(
        Guid CustomerId,
        bool ConsentTransactional,
        bool ConsentMarketing,
        DateTime? ConsentWithdrawnAtUtc,
        DateTime? AnonymisedAtUtc);

    /// <summary>
    /// Positional record, so two decisions are equal when both Permitted and Reason match, with
    /// strings compared case-sensitively.
    /// </summary>
    public sealed record ConsentDecision(bool Permitted, string Reason);
}
