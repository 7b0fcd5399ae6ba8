using Alnotra.Core.Common;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Cases;

public sealed record TeamMemberView(Guid UserId, string Name, bool IsLead, bool IsAvailable, int OpenCases);
public sealed record TeamView(int Id, string Name, string? Email, bool IsActive, IReadOnlyList<TeamMemberView> Members);
/// <summary>Service-desk use-cases, dispatched through the ops gateway by method name.</summary>
public sealed class CaseService(IOpsGateway gw)
{
    public const string AlnotraPrefix = "OS";
    public const int ReopenWindowDays = 7;

    /// <summary>
    /// The string is the name the gateway dispatches by. Renaming the C# method leaves it
    /// unchanged, so the two must be kept in step by hand.
    /// </summary>
    public Task<IReadOnlyList<CaseRow>> QueueAsync(CaseQuery q, CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<CaseRow>>("CaseService.QueueAsync", true, new object?[] { q }, ct);

    public Task<CaseDetail> DetailAsync(Guid id, bool includeInternal = true, CancellationToken ct = default)
        => gw.CallAsync<CaseDetail>("CaseService.DetailAsync", false, new object?[] { id, includeInternal }, ct);

    public Task<Result<CaseItem>> RaiseAsync(NewCase input, Guid? by, CancellationToken ct = default)
        => gw.CallAsync<Result<CaseItem>>("CaseService.RaiseAsync", true, new object?[] { input }, ct);

    public Task<Result<CaseItem>> UpdateAsync(Guid caseId, CaseChange change, Guid? by, CancellationToken ct = default)
        => gw.CallAsync<Result<CaseItem>>("CaseService.UpdateAsync", true, new object?[] { caseId, change }, ct);

    public Task<Result<CaseMessage>> AddMessageAsync(Guid caseId, string body, bool isInternal, CaseAuthorType author, Guid? by,
        CaseChannel? channel = null, CancellationToken ct = default)
        => gw.CallAsync<Result<CaseMessage>>("CaseService.AddMessageAsync", true, new object?[] { caseId, body, isInternal, author, channel }, ct);

    /// <summary>Records a customer's rating and comment for a case.</summary>
    public Task<Result> RateAsync(Guid caseId, byte rating, string comment, CancellationToken ct = default)
        => gw.CallAsync<Result>("CaseService.RateAsync", false, new object?[] { caseId, rating, comment }, ct);

    public Task<Result> AttachAsync(Guid caseId, Guid fileId, long? messageId, CancellationToken ct = default)
        => gw.CallAsync<Result>("CaseService.AttachAsync", true, new object?[] { caseId, fileId, messageId }, ct);

    public Task<Result<FollowUpTask>> AddFollowUpAsync(Guid caseId, DateTime dueUtc, Guid assignee, string note, Guid? by, CancellationToken ct = default)
        => gw.CallAsync<Result<FollowUpTask>>("CaseService.AddFollowUpAsync", true, new object?[] { caseId, dueUtc, assignee, note }, ct);

    public Task<Result> CompleteFollowUpAsync(Guid taskId, Guid? by, CancellationToken ct = default)
        => gw.CallAsync<Result>("CaseService.CompleteFollowUpAsync", true, new object?[] { taskId }, ct);

    /// <summary>Merges a duplicate case into another case.</summary>
    public Task<Result<CaseItem>> MergeAsync(Guid duplicateId, string intoToken, Guid? by, CancellationToken ct = default)
        => gw.CallAsync<Result<CaseItem>>("CaseService.MergeAsync", true, new object?[] { duplicateId, intoToken }, ct);

    public Task<IReadOnlyList<CaseItem>> ForOrganisationAsync(Guid organisationId, CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<CaseItem>>("CaseService.ForOrganisationAsync", false, new object?[] { organisationId }, ct);

    public Task<IReadOnlyList<CaseCategory>> CategoriesAsync(CaseType? type = null, short? productId = null,
        Guid? tenantId = null, CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<CaseCategory>>("CaseService.CategoriesAsync", false, new object?[] { type, productId, tenantId }, ct);

    /// <summary>Users that can be assigned a case, with their count of open assigned cases.</summary>
    public Task<IReadOnlyList<(Guid UserId, string Name, int OpenAssigned)>> AssigneesAsync(Guid? tenantId = null, CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<(Guid, string, int)>>("CaseService.AssigneesAsync", true, new object?[] { tenantId }, ct);

    /// <summary>The teams, as id and name pairs.</summary>
    public Task<IReadOnlyList<(int, string)>> TeamsAsync(Guid? tenantId = null, CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<(int, string)>>("CaseService.TeamsAsync", false, new object?[] { tenantId }, ct);

    // ---- stage vocab per type

    public static IReadOnlyList<CaseStatus> StatusesFor(CaseType type)
        => type == CaseType.Enquiry ? EnquiryStatuses : TicketStatuses;

    /// <summary>The finished states (resolved/closed).</summary>
    public static readonly CaseStatus[] Finished = { CaseStatus.Resolved, CaseStatus.Closed };

    /// <summary>
    /// Only enquiries relabel Qualified as "Contacted". Other statuses without a case here fall
    /// back to the enum name, such as "InProgress".
    /// </summary>
    public static string StatusName(CaseType type, CaseStatus s)
        => type == CaseType.Enquiry && s == CaseStatus.Qualified ? "Contacted"
            : s switch { CaseStatus.OnHold => "On hold", CaseStatus.DemoScheduled => "Demo scheduled", CaseStatus.InTrial => "In trial", _ => s.ToString() };

    /// <summary>
    /// Every type other than Enquiry uses this list. Both lists start with New and end with
    /// Resolved, Closed, Reopened, which Finished relies on.
    /// </summary>
    private static readonly CaseStatus[] TicketStatuses = { CaseStatus.New, CaseStatus.Assigned, CaseStatus.InProgress, CaseStatus.OnHold, CaseStatus.Resolved, CaseStatus.Closed, CaseStatus.Reopened };
    private static readonly CaseStatus[] EnquiryStatuses = { CaseStatus.New, CaseStatus.Qualified, CaseStatus.DemoScheduled, CaseStatus.InTrial, CaseStatus.Resolved, CaseStatus.Closed, CaseStatus.Reopened };

    /// <summary>
    /// The reassign-to team id from a case's escalation ladder: the first stage at ≥ 100% that names a
    /// <c>reassignTo</c>; none → stays put.
    /// </summary>
    public static int? ReassignTeam(string? escalationJson)
    {
        // Blank input returns before parsing, which would otherwise throw on an empty string.
        if (string.IsNullOrWhiteSpace(escalationJson)) { return null; }
        try
        {
            using var doc = System.Text.Json.JsonDocument.Parse(escalationJson);
            // An object or scalar root is not a ladder, so it gives no reassignment.
            if (doc.RootElement.ValueKind != System.Text.Json.JsonValueKind.Array) { return null; }
            foreach (var stage in doc.RootElement.EnumerateArray())
            {
                // Stages are checked in array order and the first qualifying one wins, even when a
                // later stage has a higher percentage. A fractional or quoted afterPercent or
                // reassignTo fails the checks, so that stage is skipped.
                if (stage.TryGetProperty("afterPercent", out var after) && after.ValueKind == System.Text.Json.JsonValueKind.Number && after.TryGetInt32(out var pct) && pct >= 100
                    && stage.TryGetProperty("reassignTo", out var to) && to.ValueKind == System.Text.Json.JsonValueKind.Number && to.TryGetInt32(out var team))
                {
                    return team;
                }
            }
        }
        catch (System.Text.Json.JsonException) { /* a malformed stamped snapshot — no reassign */ }
        // Null covers a blank input, a non-array root, no qualifying stage and malformed JSON
        // alike.
        return null;
    }

    /// <summary>A friendly precise-enough elapsed span for the pane gauge ("2d 3h", "5h 20m", "42m").</summary>
    public static string Span(TimeSpan t)
    {
        // A negative span is shown by its magnitude, so minus 42 minutes reads "42m".
        if (t < TimeSpan.Zero) { t = -t; }
        // Parts are truncated, not rounded: 2 days 3 hours 50 minutes gives "2d 3h".
        if (t.TotalDays >= 1) { return $"{(int)t.TotalDays}d {t.Hours}h"; }
        // 5 hours 20 minutes 59 seconds gives "5h 20m".
        if (t.TotalHours >= 1) { return $"{(int)t.TotalHours}h {t.Minutes}m"; }
        // Floors at one minute, so both a zero span and 30 seconds show "1m".
        return $"{Math.Max(1, (int)t.TotalMinutes)}m";
    }
}
