/*
 * Immutable record types carrying a tenant's billing data (invoices, payments, outstanding,
 * overdue and paid totals) and wallet data (balance, reserved and spendable amounts, ledger
 * entries) as read-only values.
 */
using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

/// <summary>
/// PaidAtUtc and Method are nullable, so a payment row can exist without a paid time or method.
/// </summary>
public sealed record TenantPaymentRow(
    Guid Id,
    DateTime? PaidAtUtc,
    decimal Amount,
    BillingGateway Gateway,
    BillingPaymentMethod? Method,
    string? Reference,
    string? Receipt,
    PaymentStatus Status,
    IReadOnlyList<string> Invoices);

public sealed record TenantBillingView(
    IReadOnlyList<InvoiceListRow> Invoices,
    IReadOnlyList<TenantPaymentRow> Payments,
    decimal Outstanding,
    decimal Overdue,
    decimal PaidTotal);

/// <summary>
/// BalanceAfter holds the wallet balance following this movement.
/// </summary>
public sealed record LedgerRow(
    long Id,
    DateTime AtUtc,
    string Movement,
    decimal Amount,
    decimal BalanceAfter,
    string? Channel,
    string? Reason);

/// <summary>
/// Exists is a separate flag because every other member still needs a value when it is false.
/// </summary>
public sealed record TenantWalletView(
    bool Exists,
    decimal Balance,
    decimal Reserved,
    decimal Spendable,
    decimal LowBalanceThreshold,
    string Status,
    IReadOnlyList<LedgerRow> Ledger);
