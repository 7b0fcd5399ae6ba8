using System;
using System.Threading;
using System.Threading.Tasks;
using Alnotra.Core.Data.Account;
using Alnotra.Ops.Contracts;

namespace Alnotra.Console.Services;

/// <summary>The workspace Activity Log as the organisation sees it:
/// the filter is placed by the organisation and never by the page, and
/// the page is a whole fifty rather than a slice of it.</summary>
public sealed class ConsoleActivity
{
    private readonly IOpsGateway _gw;
    /// <summary>
    /// This is PageAsync's default pageSize, so a caller that omits the argument gets pages of 50
    /// rows.
    /// </summary>
    public const int PageSize = 50;
    public ConsoleActivity(IOpsGateway gw) { _gw = gw; }

    /// <summary>
    /// The gateway receives tenantId, search, from, to, page and pageSize in that order, and nulls
    /// are passed through as nulls.
    /// </summary>
    public Task<ActivityLogPage> PageAsync(
        Guid organisationId, Guid? tenantId,
        string? search, DateOnly? from, DateOnly? to, int page,
        int pageSize = ConsoleActivity.PageSize, CancellationToken ct = default) =>
        _gw.CallAsync<ActivityLogPage>(
            "ConsoleActivity.PageAsync", false,
            new object?[] { tenantId, search, from, to, page, pageSize }, ct);

    public static string? Csv(string? v) => ActivityLogService.Csv(v);
    public static DateOnly? Day(string? v) => ActivityLogService.Day(v);
}
