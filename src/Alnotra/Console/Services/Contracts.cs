using Alnotra.Core.Common.Enums;

using Alnotra.Core.Data.Plans;

namespace Alnotra.Console.Services;

 

/// <summary>Everything the subscription page shows for a workspace.</summary>

public sealed record WorkspaceSubscription(

    Guid TenantId, string Name, string ProductCode, string ProductName, TenantStatus TenantStatus,

    DateTime? TrialEndsAtUtc,

 

    // From its subscription, when there is one.

    Guid? SubscriptionId, string? PlanName, int? PlanId, SubscriptionStatus? Status, BillingCycle? Cycle,

    decimal? Price, DateOnly? PeriodStart, DateOnly? PeriodEnd, DateOnly? TrialEndsOn,

    bool AutoRenew, bool CancelAtPeriodEnd, string? PendingPlan,

    Entitlements Entitlements,

 

    IReadOnlyList<PlanOption> Plans);

 

/// <summary>

/// One console invoice row — a bill issued to a tenant.

/// </summary>

public sealed record ConsoleInvoiceRow(Guid Id, string Number, DateOnly Date, DateOnly Due, string? Description,

    string? Workspace, decimal Taxable, decimal Gst, decimal Total, decimal AmountDue, InvoiceStatus Status,

    IReadOnlyList<(Guid Id, string Number, decimal Amount)> CreditNotes,

    string Currency = "INR", decimal? ForeignTotal = default, decimal? ForeignDue = default);
