using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Billing;

/// <summary>
/// A payment to be recorded against an organisation: the amount, the gateway and method, the
/// <see cref="IdempotencyKey"/>, and the gateway's own references (<see cref="GatewayPaymentId"/>,
/// <see cref="GatewayOrderId"/>, <see cref="ReferenceNo"/>), plus an optional foreign currency
/// amount.
/// </summary>
public sealed record PaymentInput(
    Guid OrganisationId,
    decimal Amount,
    BillingGateway Gateway,
    BillingPaymentMethod? Method,
    string IdempotencyKey,
    string GatewayPaymentId = null,
    string GatewayOrderId = null,
    string ReferenceNo = null,
    DateTime? PaidAtUtc = null,
    Guid? InvoiceId = null,
    Guid? RecordedBy = null,
    string CurrencyCode = null,
    decimal? ForeignAmount = null);
