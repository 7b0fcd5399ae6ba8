namespace Alnotra.Payments.Contracts;

/// <summary>
/// Diagnostic view of a single payment: gateway rails, amounts, verification state, the
/// customer's return from the gateway and the matching webhook. The diagnostic identifier is
/// the payment Token, which the consuming app stores against its business record (order,
/// invoice, booking).
/// </summary>
public sealed record DiagnosticPaymentView(
    string Token,
    Guid GatewayAccountId,
    string Provider,
    string Mode,
    decimal Amount,
    string GatewayTransactionId,
    string Status,
    bool IsVerified,
    string? VerificationDetail,
    string ReturnMethod,
    DateTime CreatedAtUtc,
    DateTime? ReturnedAtUtc,
    string? Reference = null,
    string Currency = "INR",
    string? AccountName = null,
    IReadOnlyDictionary<string, string>? Parameters = null,
    long? WebhookLogId = null,
    string? WebhookStatus = null,
    string? WebhookEventType = null,
    DateTime? WebhookReceivedAtUtc = null,
    string? Verdict = null)
{
    /// <summary>
    /// True once the customer has been returned to the consuming site at least once.
    /// </summary>
    public bool HasReturned => ReturnedAtUtc is not null;
}

/// <summary>
/// The consuming app acting on the payment's behalf; the API client id is its service
/// credential, with an optional display name.
/// </summary>
public sealed record PaymentCaller(
    Guid? ApiClientId,
    short? ProductId,
    string? Name = null);
