using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Alnotra.Core.Common.Results;

namespace Alnotra.Core.Data.Content;

public sealed record ProductRolesRegistered(string Product, int Added, int Updated, int Unchanged);

public sealed record SeatLimitOption(string Code, string Name);

/// <summary>Product-scoped roles and their permission grants.</summary>
public sealed class ProductRoleService
{
    public const int MaxRoles = 100;

    private readonly Alnotra.Ops.Contracts.IOpsGateway _gw;

    public ProductRoleService(Alnotra.Ops.Contracts.IOpsGateway gw) => _gw = gw;

    /// <summary>
    /// Each call names its remote operation with a string literal, not nameof, so renaming a method
    /// here leaves the name sent to the gateway unchanged.
    /// </summary>
    public Task<IReadOnlyList<ProductRoleView>> ListAsync(short productId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<ProductRoleView>>("ProductRoleService.ListAsync", false, [productId], ct);

    public Task<IReadOnlyList<PermissionOption>> PermissionsAsync(short productId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<PermissionOption>>("ProductRoleService.PermissionsAsync", false, [productId], ct);

    /// <summary>
    /// Only this call passes true for the gateway flag; the reads pass false. Arguments travel
    /// positionally, and a null roleId still fills its slot, so reordering them changes what the
    /// gateway receives.
    /// </summary>
    public Task<Result<ProductRoleView>> SaveAsync(short productId, Guid? roleId, ProductRoleInput input,
        CancellationToken ct = default) => _gw.CallAsync<Result<ProductRoleView>>("ProductRoleService.SaveAsync", true,
        [productId, roleId, input], ct);

    public Task<IReadOnlyList<SeatLimitOption>> SeatLimitsAsync(short productId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<SeatLimitOption>>("ProductRoleService.SeatLimitsAsync", false, [productId], ct);
}

/// <summary>
/// A registered report the admin catalogue offers.
/// </summary>
public sealed record ReportDefinition(
    string Type,
    string Group,
    string Name,
    string Description,
    bool UsesPeriod = true,
    bool UsesProduct = false,
    // The capability this report's numbers count. Null when the subject is the
    // report name itself.
    string? Capability = null,
    // Whether the report carries a metric selector (Connections / Throughput /
    // Capacity) — mutually exclusive analytics over the same series.
    bool UsesMetric = false,
    // Whether the run draws a chart above the table, and a headline summary (KPI cards).
    bool HasChart = false,
    bool HasSummary = false,
    // Whether any of the products' metrics may be chosen, rather than a fixed one.
    bool Open = false,
    // Whether the figures are the whole platform's rather than one product's.
    bool Platform = false);

/// <summary>
/// Each section is itself a ReportTable, so a section can carry its own KPIs, chart and nested
/// sections.
/// </summary>
public sealed record ReportTable(
    string Title,
    IReadOnlyList<string> Columns,
    IReadOnlyList<IReadOnlyList<string>> Rows,
    string? Note = null
) {
    /// <summary>KPI summary cards rendered above the chart — the dashboard headline numbers.</summary>
    public IReadOnlyList<ReportKpi> Kpis { get; init; } = Array.Empty<ReportKpi>();

    /// <summary>
    /// Null when the report has no chart, whereas Kpis and Sections default to empty arrays and can
    /// be iterated without a null check.
    /// </summary>
    public ReportChart? Chart { get; init; }

    /// <summary>
    /// Stacked reports — e.g. the audit digest, which lands as a dashboard (KPI row +
    /// chart) and then the detail tables beneath it. Empty for single-section reports.
    /// </summary>
    public IReadOnlyList<ReportTable> Sections { get; init; } = Array.Empty<ReportTable>();
}

public sealed record ReportKpi(string Label, string Value, string? Sub = null);

public sealed record ReportSeries(string Name, IReadOnlyList<decimal> Values);
