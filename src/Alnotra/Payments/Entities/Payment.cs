using System;
using System.Collections.Generic;

namespace Alnotra.Payments.Entities;

/// <summary>
/// One charge against a gateway account — the row every other payment
/// object exists to describe and recover.
/// </summary>
/// <remarks>
/// <para>
/// A payment cannot succeed on its own say-so: it sits <c>Pending</c> until
/// the gateway confirms through a signed webhook or a reconciliation pass.
/// <see cref="RowVersion"/> is an optimistic-concurrency token: a state move
/// against a row that changed underneath must fail, not lose an update silently.
/// </para>
/// <para>
/// Every amount is in <see cref="CurrencyCode"/>, which defaults to <c>"INR"</c>.
/// </para>
/// </remarks>
public class Payment
{
    /// <summary>
    /// The host's own id. GatewayTransactionId and ProviderPaymentId are nullable, so a row can be
    /// stored before the gateway has named the charge.
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>The tenant.</summary>
    public Guid TenantId { get; set; }

    /// <summary>
    /// The addon whose money this is. <c>null</c> when the API client
    /// resolved only to a tenant.
    /// </summary>
    public short? ProductId { get; set; }

    /// <summary>The integration this charge ran on.</summary>
    public Guid? ApiClientId { get; set; }

    /// <summary>
    /// A stable word for what this charge was for, nullable.
    /// </summary>
    public string? Purpose { get; set; }

    /// <summary>
    /// The tenant's own reference, optional. Opaque to ALNOTRA.
    /// </summary>
    public string? MerchantReference { get; set; }

    /// <summary>
    /// The caller's idempotency key: a timeout-and-retry must not become a
    /// duplicate charge.
    /// </summary>
    public string IdempotencyKey { get; set; } = null!;

    /// <summary>
    /// The ISO 4217 code the charge settles in.
    /// </summary>
    public string CurrencyCode { get; set; } = "INR";

    /// <summary>
    /// A buyer-visible note, e.g. "Room No: 407" — never a policy input.
    /// </summary>
    public string? Description { get; set; }

    /// <summary>What was charged, in <see cref="CurrencyCode"/>.</summary>
    public decimal Amount { get; set; }

    /// <summary>Maintained as a projection beside <see cref="Refund"/> rows, never instead of them.</summary>
    public decimal RefundedAmount { get; set; }

    /// <summary>Lifecycle state of the charge.</summary>
    public string Status { get; set; } = "Pending";

    /// <summary>
    /// The gateway account the charge runs on, present from creation.
    /// </summary>
    public Guid GatewayAccountId { get; set; }

    /// <summary>
    /// Snapshot of <see cref="GatewayAccount.Provider"/> at charge time.
    /// </summary>
    public string Provider { get; set; } = null!;

    /// <summary>
    /// <c>true</c> when the money settles to the tenant's <b>own</b> gateway
    /// account; <c>false</c> = the host's own account.
    /// </summary>
    public bool IsTenantOwnGateway { get; set; }

    /// <summary>
    /// The gateway's order id.
    /// </summary>
    public string? GatewayTransactionId { get; set; }

    /// <summary>
    /// The gateway's payment id for this charge.
    /// </summary>
    public string? ProviderPaymentId { get; set; }

    /// <summary>
    /// The provider's own receipt for this charge — carried for diagnostics
    /// and never used to locate the payment.
    /// </summary>
    public string? ProviderReference { get; set; }

    /// <summary>
    /// Why a payment failed, as the gateway's human message.
    /// </summary>
    public string? FailureReason { get; set; }

    /// <summary>
    /// The gateway's stable error code for the failure, e.g. <c>BAD_REQUEST_ERROR</c>.
    /// </summary>
    public string? FailureCode { get; set; }

    /// <summary>
    /// How the host classifies the failure.
    /// </summary>
    public string? FailureClassification { get; set; }

    /// <summary>
    /// How the hosted checkout launches the payment; absent when nothing must
    /// be replayed.
    /// </summary>
    public string? ClientActionKind { get; set; }

    /// <summary>
    /// The action's record, opaque to the host.
    /// </summary>
    public string? ClientActionPayload { get; set; }

    /// <summary>
    /// Redirect-form fields as a JSON object, kept on the row so a retried
    /// open does not diverge.
    /// </summary>
    public string? ClientActionFieldsJson { get; set; }

    /// <summary>
    /// Where the gateway redirects the payer once it has finished with its own
    /// page. Caller-supplied and never used to decide anything.
    /// </summary>
    public string? ReturnUrl { get; set; }

    /// <summary>
    /// An optional snapshot of who is being charged.
    /// </summary>
    public string? CustomerName { get; set; }
    /// <summary>
    /// PaymentDetail carries only masked forms of phone and email, while CustomerName passes
    /// through as is. These two columns hold the raw values.
    /// </summary>
    public string? CustomerPhone { get; set; }
    public string? CustomerEmail { get; set; }

    /// <summary>
    /// The stored method that funded this charge, or <c>null</c> for a one-shot
    /// payment. Plain column, no FK (cross-DB).
    /// </summary>
    public Guid? PaymentMethodId { get; set; }

    /// <summary>
    /// Caller metadata as JSON.
    /// </summary>
    public string? MetadataJson { get; set; }

    /// <summary>
    /// When the ALNOTRA record of this payment was created, in UTC.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>
    /// Set on every status/refund move.
    /// </summary>
    public DateTime? UpdatedAtUtc { get; set; }

    /// <summary>
    /// Stamped only when the status goes to succeeded, so a later update does
    /// not move "when was this captured".
    /// </summary>
    public DateTime? SucceededAtUtc { get; set; }

    /// <summary>
    /// Stamped only when the status goes to failed.
    /// </summary>
    public DateTime? FailedAtUtc { get; set; }

    /// <summary>
    /// When the gateway was last asked about this row. Null = never asked.
    /// </summary>
    public DateTime? LastReconciledAtUtc { get; set; }

    /// <summary>
    /// Estimate of what the gateway charged to capture this payment.
    /// <c>null</c> means unknown, not zero.
    /// </summary>
    public decimal? FeeAmount { get; set; }

    /// <summary>
    /// Estimate of the tax charged on <see cref="FeeAmount"/>.
    /// <c>null</c> means unknown, not zero.
    /// </summary>
    public decimal? TaxOnFeeAmount { get; set; }

    /// <summary>
    /// Where <see cref="FeeAmount"/> and <see cref="TaxOnFeeAmount"/> came from.
    /// </summary>
    public string? FeeSource { get; set; }

    /// <summary>
    /// When the fee pair was recorded.
    /// </summary>
    public DateTime? FeeRecordedAtUtc { get; set; }

    /// <summary>
    /// null! only silences the nullable warning. Nothing here assigns the account, so it stays null
    /// until the loading code fills it. It shows the account as it is now, whereas Provider is a
    /// charge-time snapshot, so read Provider for what the charge ran on.
    /// </summary>
    public GatewayAccount GatewayAccount { get; set; } = null!;

    /// <summary>
    /// Starts empty, never null, on a new instance. Adding a Refund here does not touch
    /// RefundedAmount, so the two have to move together. For example, refunds of 200 and 100 on a
    /// 500 charge leave RefundedAmount at 300.
    /// </summary>
    public ICollection<Refund> Refunds { get; set; } = new List<Refund>();

    /// <summary>Transfers sent out of this payment.</summary>
    public ICollection<PaymentTransfer> Transfers { get; set; } = new List<PaymentTransfer>();

    /// <summary>Optimistic-concurrency token.</summary>
    public byte[] RowVersion { get; set; } = [];
}
