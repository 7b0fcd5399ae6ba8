namespace Alnotra.Console.Services;

/// <summary>One activity-log line, joined to its operative.</summary>
public sealed record ActivityLogRow(
    long Id,
    DateTime AtUtc,
    string Who,
    string What,
    string Action,
    string? Workspace,
    string? EntityType,
    string? IpAddress);

/// <summary>
/// One page of the activity log with the filter choices.
/// </summary>
/// <param name="Rows">The rows of the current page.</param>
/// <param name="Total">The number of rows matching the filter — the pager count.</param>
/// <param name="Page">The page.</param>
/// <param name="PageSize">The page size.</param>
/// <param name="Workspaces">The workspaces on file — the filter's choices.</param>
public sealed record ActivityLogPage(
    IReadOnlyList<ActivityLogRow> Rows,
    int Total,
    int Page,
    int PageSize,
    IReadOnlyList<(Guid Id, string DisplayName)> Workspaces);
