using System.Collections.Generic;
using Alnotra.Payments.Contracts;

namespace Alnotra.Payments.Services;

/// <summary>Everything the console shows for one payment.</summary>
public sealed record PaymentDetail(
    PaymentView Payment,
    string? TenantName,
    short? ProductId,
    GatewayAccountView? Account,
    string? CustomerName,
    string? CustomerEmailMasked,
    string? CustomerPhoneMasked,
    string? FailureCode,
    string? PaymentMethodDisplay,
    IReadOnlyList<PaymentRow> Attempts,
    IReadOnlyList<WebhookLogView> Webhooks,
    IReadOnlyList<PaymentEventRow> Events,
    decimal Refundable);
