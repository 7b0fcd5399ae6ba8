using System;
using System.Collections.Generic;

namespace Alnotra.Core.Data.Practices;

/// <summary>A practice's standing with Alnotra and the charges and invoices accumulated.</summary>
public sealed record PracticeBillingView(Guid PracticeId, string Product, string Plan, string PlanName,
                                         string Cycle, DateOnly? PeriodStart, DateOnly? PeriodEnd,
                                         string PendingPlan, string PendingCycle, decimal Unbilled,
                                         int UnbilledCharges, int ClientsPaidFor, bool HasProfile,
                                         bool Overdue, IReadOnlyList<PracticeInvoiceView> Invoices,
                                         IReadOnlyList<PaidWorkspace>? PaidFor = null, decimal Wallet = 0m,
                                         decimal DiscountPercent = 0m);

/// <summary>A workspace a practice has covered, and whether it is past due.</summary>
public sealed record PaidWorkspace(Guid TenantId, string Workspace, string Status,
                                   DateTime SinceUtc, bool InArrears);
