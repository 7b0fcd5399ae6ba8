/*
 * Immutable row for one payment with its tenant, amounts, status, gateway account and failure
 * classification; record equality compares all fifteen fields by value.
 */
namespace Alnotra.Payments.Services;

public sealed record PaymentRow(
    Guid PaymentId, Guid TenantId, string TenantName, short? ProductId,
    string Purpose, string Reference, decimal Amount, decimal RefundedAmount,
    string Status, string Provider, Guid GatewayAccountId, bool IsTenantOwnGateway,
    string? FailureClassification, bool IsMandateDebit, DateTime CreatedAtUtc);
