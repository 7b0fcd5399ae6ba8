/*
 * Holds immutable payment data: a payment snapshot carrying amounts, status, gateway identifiers,
 * failure details, timestamps, fee figures and nested refund and transfer lists, plus a client
 * action record and a refund request record. None of these types contains logic, and every
 * property is init-only, so values are fixed once an object initializer or constructor runs.
 */
using System;
using System.Collections.Generic;

namespace Alnotra.Payments.Contracts;

/// <summary>
/// Record equality compares Fields by reference, because dictionaries do not compare their
/// contents.
/// </summary>
public sealed record ClientAction(string Kind, string Payload, IReadOnlyDictionary<string, string> Fields);

public sealed record PaymentView
{
    public Guid PaymentId { get; init; }

    public Guid TenantId { get; init; }

    public string Reference { get; init; } = "";

    public string Purpose { get; init; } = "";

    public decimal Amount { get; init; }

    /// <summary>
    /// Currency falls back to "INR" when an initializer leaves it unset.
    /// </summary>
    public string Currency { get; init; } = "INR";

    public decimal RefundedAmount { get; init; }

    public string Status { get; init; } = "";

    public bool IsResolved { get; init; }

    public string Provider { get; init; } = "";

    public Guid GatewayAccountId { get; init; }

    public bool IsTenantOwnGateway { get; init; }

    public string? GatewayTransactionId { get; init; }

    public string? ProviderPaymentId { get; init; }

    public string? FailureReason { get; init; }

    public string? FailureClassification { get; init; }

    public ClientAction? ClientAction { get; init; }

    public string? CheckoutUrl { get; init; }

    public IReadOnlyDictionary<string, string>? Metadata { get; init; }

    public DateTime CreatedAtUtc { get; init; }

    public DateTime? SucceededAtUtc { get; init; }

    public DateTime? FailedAtUtc { get; init; }

    public decimal? FeeAmount { get; init; }

    public decimal? TaxOnFeeAmount { get; init; }

    public string? FeeSource { get; init; }

    public bool Reconciled { get; init; }

    public string? Detail { get; init; }

    /// <summary>
    /// Refunds and Transfers default to empty lists, so a snapshot built without them never holds
    /// null here.
    /// </summary>
    public IReadOnlyList<RefundView> Refunds { get; init; } = [];

    public IReadOnlyList<TransferView> Transfers { get; init; } = [];
}

public sealed record CreateRefundRequest
{
    /// <summary>
    /// Amount is nullable, so a request may leave it unset.
    /// </summary>
    public decimal? Amount { get; init; }

    public string Reason { get; init; } = "";
}
