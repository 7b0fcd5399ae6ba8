namespace Alnotra.Payments.Abstractions;

/// <summary>
/// Provider-neutral form of one gateway webhook after the adapter has
/// verified its signature and mapped it to a lifecycle event. Carries
/// everything needed to match a transaction and transition its state,
/// without leaking the provider's payload shape.
/// </summary>
public sealed record GatewayWebhookEvent
{
    /// <summary>
    /// EventType is compared against these exact strings and anything else is ignored, so a new
    /// lifecycle event needs a constant here before it can have any effect.
    /// </summary>
    public static class Types
    {
        public const string Succeeded = "Succeeded";
        /// <summary>
        /// Spelled with a z, unlike MandateAuthorised below; matching is exact, so the two
        /// spellings cannot be mixed up.
        /// </summary>
        public const string Authorized = "Authorized";
        public const string Failed = "Failed";
        /// <summary>
        /// Succeeded, Failed and Refunded share their spelling with PaymentStatuses, but these name
        /// incoming events rather than stored states. Authorized has no matching payment status.
        /// </summary>
        public const string Refunded = "Refunded";

        // Mandate lifecycle events raised by the payment provider
        // (e.g. Razorpay subscription.authenticated / subscription.activated
        // / subscription.cancelled) after the mandate was registered
        // server-side.
        public const string MandateAuthorised = "MandateAuthorised";
        /// <summary>
        /// Mandate events concern a mandate rather than a payment, so ProviderOrderId,
        /// ProviderInvoiceId, ProviderCustomerId and PaymentMethodKind are the fields that carry
        /// their details.
        /// </summary>
        public const string MandateRevoked = "MandateRevoked";
    }

    /// <summary>One of <see cref="Types"/>; unrecognised values are ignored.</summary>
    public string EventType { get; init; } = null!;
    /// <summary>The platform's stable handle for the transaction the provider reports against.</summary>
    public string GatewayTransactionId { get; init; } = null!;
    /// <summary>Amount the provider reports, when it does; some refund/failure payloads omit it.</summary>
    public decimal? Amount { get; init; }
    /// <summary>
    /// Nullable on the same terms as Amount. No format is enforced here, so it holds whatever code
    /// the adapter passes through.
    /// </summary>
    public string? CurrencyCode { get; init; }
    /// <summary>
    /// The provider's own identifier for this event delivery (Razorpay
    /// sends `x-razorpay-event-id` as a webhook header, distinct from
    /// the body); used, together with the provider name, for
    /// replay-protection. Null for providers that don't distinguish.
    /// </summary>
    public string? ProviderEventId { get; init; }
    /// <summary>
    /// Caller-supplied merchant reference from the original transaction;
    /// used to fall back on matching when the stable gateway-transaction
    /// id is unavailable. Optional because the underlying columns are
    /// nullable (added by a later migration).
    /// </summary>
    public string? MerchantReference { get; init; }
    /// <summary>
    /// The provider's identifier for the payment/attempt the event is
    /// about (Razorpay `payment_id`); supplied to the capture call so
    /// the platform can ask the provider to move funds.
    /// </summary>
    public string? ProviderPaymentId { get; init; }
    /// <summary>
    /// The provider's (sanitized) description of why a payment failed
    /// (Razorpay `error_description`), captured onto the failed
    /// transaction so it is visible in Finops rather than stranded in
    /// the payments log.
    /// </summary>
    public string? FailureReason { get; init; }
    /// <summary>
    /// Acquirer processing fee the provider reports for this
    /// transaction (Razorpay `fee` on the captured payment payload).
    /// Populated on
    /// <see cref="Types.Succeeded"/> only; null for other event types
    /// or providers that don't expose it.
    /// </summary>
    public decimal? FeeAmount { get; init; }
    /// <summary>
    /// Tax on the processing fee above — same Razorpay capture
    /// payload contributes both numbers. Populated on
    /// <see cref="Types.Succeeded"/> only.
    /// </summary>
    public decimal? TaxOnFeeAmount { get; init; }
    /// <summary>
    /// The gateway's reference for the mandate (PayU: the
    /// merchantPaymentGatewayToken issued by the registration
    /// charge). Captured on the charge transaction so a later direct
    /// debit can present it. Null for non-mandate events and
    /// providers that don't expose one.
    /// </summary>
    public string? MandateTokenId { get; init; }
    /// <summary>
    /// The gateway's own order/session identifier; captured on
    /// the Mandate row so later direct debits can link a charge
    /// transaction back to the mandate that authorised it.
    /// </summary>
    public string? ProviderOrderId { get; init; }
    /// <summary>For hosted-checkout providers: the invoice number that was submitted with the order. Captured on the mandate for reference.</summary>
    public string? ProviderInvoiceId { get; init; }
    /// <summary>The gateway's customer identifier (PayU: nested under paymentMethod.customer.merchant_customer_id). Persisted on the Mandate so future verification flows can correlate webhooks with the customer.</summary>
    public string? ProviderCustomerId { get; init; }
    /// <summary>
    /// The instrument the customer authorised the hosted checkout with
    /// (PayU: the <c>mode</c> of the nested payment_action entry, e.g.
    /// UPI, CC, NB). Persisted on the Mandate so Finops can show how
    /// the mandate was created and follow-up debits can route to the
    /// same rails.
    /// </summary>
    public string? PaymentMethodKind { get; init; }
}
