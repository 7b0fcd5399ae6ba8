/*
 * Immutable records that carry a tenant's workspace, invoices and tickets to the read-only view-as
 * screens, typed with the shared status enums.
 */
using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

/// <summary>The read-only types of the view-this-tenant-as airlock.</summary>
public sealed record ViewAsWorkspace(Guid Id, string Name, string Product,
  TenantStatus Status, DateTime? TrialEndsAtUtc, string? Plan, SubscriptionStatus? SubscriptionStatus,
  DateOnly? PeriodEnd, bool CancelAtPeriodEnd, decimal? WalletSpendable);

/// <summary>
/// Workspace is a display string here, not an id.
/// </summary>
public sealed record ViewAsInvoice(Guid Id, string Number, DateOnly Date, DateOnly Due,
  string Workspace, decimal Total, decimal AmountDue, InvoiceStatus Status);

public sealed record ViewAsTicket(Guid Id, string Token, CaseType Type, string Subject,
  CaseStatus Status, DateTime CreatedAtUtc);
