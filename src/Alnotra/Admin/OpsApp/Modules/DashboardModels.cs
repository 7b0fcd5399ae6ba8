using System.Collections.Generic;
using Alnotra.Admin.Services;

namespace Alnotra.Admin.OpsApp.Modules;

/// <summary>
/// The dashboard's widgets in one immutable unit: the read model,
/// the platform-activity reads, the dormant footprint, the revenue
/// figures and the open assist count.
/// </summary>
public sealed record DashboardPage(
    DashboardView View,
    IReadOnlyList<DashboardActivity> Activity,
    int? DormantCount,
    int? DormantDays,
    DashboardRevenue Revenue,
    int OpenAssists);

/// <summary>
/// 24-hour figures for one product lane ("Pulse sent" on Pulse's
/// lane). One strip entry per product.
/// </summary>
public sealed record DashboardActivity(
    short ProductId,
    string Product,
    string Metric,
    decimal Last24h);

/// <summary>
/// Month-to-date revenue figures, all in the instance currency:
/// invoiced MRR, cash collected this month, and the total of
/// unsettled issued invoices with their count.
/// </summary>
public sealed record DashboardRevenue(
    decimal Mrr,
    decimal Collected,
    decimal Overdue,
    int OverdueInvoices);
