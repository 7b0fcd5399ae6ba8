namespace Alnotra.Core.Data.Account;

/// <summary>One row of the filtered activity trail: the unified timeline over
/// <c>Auditing</c> ∪ <c>ActivityLogs</c> ∪ <c>notifications_log</c>. <see cref="TenantId"/>
/// is stamped only for rows whose own table carries one (e.g. <c>ActivityLogs</c>); rows
/// whose table has no tenant column — audit, notification — carry null here and show
/// unstamped.</summary>
public sealed record ActivityTrailRow(
    long Id, DateTime AtUtc, string Who, string What, string Action,
    Guid? TenantId, string Workspace, string EntityType, string IpAddress);

/// <summary>A workspace picked from the activity trail. The picker derives these from the
/// trail's own multi-valued <c>ActionData.workspaceIds</c>, so its list agrees with the rows
/// the trail returns (a distinct over the raw column couldn't tell a group workspace's id).
/// Separate from <c>WorkspaceGroupService.GetActiveWorkspacesAsync</c>: that one feeds app
/// domain routing (Host/Dispatch) and must stay narrow, so the trail's broader pick-from set
/// (every non-deleted workspace, not just non-group ones) lives on its own aggregator.</summary>
public sealed record ActivityTrailWorkspace(Guid Id, string Name);

/// <summary>One filtered list — rows plus the server-side total (omit-range counting),
/// plus the workspaces the trail's own <c>ActionData.workspaceIds</c> reference (the
/// filter sheet's picker source — no separately-filtered second query).</summary>
public sealed record ActivityTrailPage(
    IReadOnlyList<ActivityTrailRow> Rows, int Total, int Page, int PageSize,
    IReadOnlyList<ActivityTrailWorkspace> Workspaces);

/// <summary>
/// The shown members are static, so the CSV and day helpers need no instance.
/// </summary>
public sealed class ActivityLogService
{
    /// <summary>
    /// MaxRows is 100 pages of PageSize (5000 / 50).
    /// </summary>
    public const int PageSize = 50, MaxRows = 5000;

    // CSV formula-injection guard: spreadsheet apps execute =,+,-,@,tab,CR cells and
    // have been served RCE via logs imports — neutralize rows Excel download
    // would otherwise turn into formulas.
    public static string Csv(string v) =>
        "\"" + (v.Length > 0 && "=+-@\t\r".Contains(v[0], StringComparison.Ordinal) ? "'" + v : v)
               .Replace("\"", "\"\"", StringComparison.Ordinal) + "\"";

    /// <summary>
    /// Accepts only the exact yyyy-MM-dd form under the invariant culture, so the result never
    /// depends on the server locale. Null, empty, surrounding whitespace, a time part or a
    /// single-digit month or day all yield null instead of throwing.
    /// </summary>
    public static DateOnly? Day(string? v) =>
        DateOnly.TryParseExact(v, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture,
                               System.Globalization.DateTimeStyles.None, out var d) ? d : null;
}
