using System;
using Alnotra.Core.Common;

namespace Alnotra.Payments.Contracts;

public sealed record RefundView(
    Guid RefundId, Guid PaymentId, decimal Amount,
    string Status, string Source, string? ProviderRefundId,
    string? Reason, string? FailureReason,
    DateTime CreatedAtUtc, DateTime? CompletedAtUtc);

/// <summary>Tri-state webhook processing verdict. Distinct from a
/// POS-tolerance HTTP-200: unverified gets a 401, ignored is an inert 200.</summary>
public sealed record WebhookOutcome(WebhookReply Reply, string Detail, long? LogId = null);

/// <summary>Handler-level outcome of applying a verified, unique webhook event.</summary>
public sealed class WebhookApplyResult
{
    /// <summary>
    /// Three separate booleans rather than one state, so nothing here prevents more than one being
    /// true at once.
    /// </summary>
    public bool Handled { get; set; }
    public bool WasDuplicate { get; set; }
    public bool Refused { get; set; }
    public Guid? PaymentId { get; set; }
    public Guid? TenantId { get; set; }
    public string? Detail { get; set; }
}

/// <summary>Card: the gateway already tokenized it (Auth2.0 / zVault), so
/// MethodType=card here is the *registration* path (saved method), not charge —
/// approve/capture flow through ApproveRequest/CaptureRequest as with QR.</summary>
public sealed record RegisterPaymentMethodRequest
{
    /// <summary>
    /// Strings default to "" rather than null, so an omitted field arrives empty and presence
    /// checks must test for empty, not null.
    /// </summary>
    public string Provider { get; init; } = "";       // "kmfuturepay"
    public string MethodType { get; init; } = "";     // "card" | "mfa_qr" (QR isn't savable)
    public string ProviderToken { get; init; } = "";  // opaque token from the front-end/creation step
    public string MaskedDisplay { get; init; } = "";  // "**** **** **** 2418"
    /// <summary>
    /// Date only, with no time of day or time zone.
    /// </summary>
    public DateOnly? ExpiresOn { get; init; }
    public bool MakeDefault { get; init; }
}

public sealed record RegisterMandateRequest
{
    public string Provider { get; init; } = "";        // "kmfuturepay"
    public string ProviderMandateId { get; init; } = "";// KMFuturepay's mandate/agreement id
    public string ProviderToken { get; init; } = "";    // the consent token from creation
    public string MaskedDisplay { get; init; } = "";    // "Direct debit · ••5567"
    /// <summary>
    /// Defaults to 0 when omitted, so a missing cap cannot be told apart from an explicit zero cap.
    /// </summary>
    public decimal MaxAmount { get; init; }             // per-charge cap the customer consented to
    public DateOnly? ValidUntil { get; init; }          // null = open-ended until revoked
    public bool MakeDefault { get; init; }
}
